using Valvador.LitJson;

namespace HRBall.DataModel
{
    public partial class User
    {
        /// <summary>
        /// The user's clan as the clan screens last fetched it (ClanManagementPopup keeps the member list here).
        /// </summary>
        [JsonIgnore]
        public Clan clan = new Clan();
    }
}
