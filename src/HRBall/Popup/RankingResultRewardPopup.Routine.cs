using Valvador.UI;
using HRBall.DataModel;

namespace HRBall.Popup
{
    public partial class RankingResultRewardPopup
    {
        private sealed partial class RankingStandingRoutine
        {
            /// <summary>
            /// State 0: loading on, the standings request sent (state 1 waits on it); then the standing
            /// popup opens with the reply, the request is disposed and loading ends (Dispose's order).
            /// </summary>
            public bool MoveNext()
            {
                switch (currentState)
                {
                    case 0:
                        currentState = -1;
                        owner.Loading = true;
                        request = HttpApi.GetRankingStanding();
                        current = request.Send();
                        currentState = 1;
                        return true;
                    case 1:
                        if (request.IsSucceeded)
                            UIManager.Instance.Popup<RankingStandingPopup>().Open(request.ResponseJson<RankingStandingData>());
                        Dispose();
                        return false;
                }
                return false;
            }
        }
    }
}
