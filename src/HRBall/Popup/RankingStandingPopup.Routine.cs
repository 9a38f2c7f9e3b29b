using Valvador.UI;
using HRBall.DataModel;

namespace HRBall.Popup
{
    public partial class RankingStandingPopup
    {
        private sealed partial class PlayerDetailInfoRoutine
        {
            /// <summary>
            /// State 0: loading on, the player's detail requested (state 1 waits on it); then the big
            /// card opens with the reply, the request is disposed and loading ends (Dispose's order).
            /// </summary>
            public bool MoveNext()
            {
                switch (currentState)
                {
                    case 0:
                        currentState = -1;
                        owner.Loading = true;
                        request = HttpApi.GetPlayerDetailInfo(userId, playerId);
                        current = request.Send();
                        currentState = 1;
                        return true;
                    case 1:
                        if (request.IsSucceeded)
                            UIManager.Instance.Popup<PlayerBigCardPopup>().Open(request.ResponseJson<PlayerDetailData>().player);
                        Dispose();
                        return false;
                }
                return false;
            }
        }
    }
}
