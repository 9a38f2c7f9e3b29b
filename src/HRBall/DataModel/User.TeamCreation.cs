using Valvador.LitJson;

namespace HRBall.DataModel
{
    public partial class User
    {
        /// <summary>
        /// The starting players offered for team creation (the dev sign-in fetches them).
        /// </summary>
        [JsonIgnore]
        public TeamCreationData teamCreationData;
    }
}
