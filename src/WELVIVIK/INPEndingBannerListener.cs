namespace WELVIVIK
{
    // 노티 된 JSON 정보로부터 생성된 NPResult를 받기 위한 리스너.
    public interface INPEndingBannerListener : INPListenerType
    {
        /// <summary>
        /// 배너를 클릭했을때 호출. 객체로 변환된 JSON을 구문분석한 랜딩 정보를 전달.
        /// </summary>
        /// <param name="landInfo">Land info.</param>
        void OnEndingBannerClick(string landInfo);

        /// <summary>
        /// 배너를 보여주는 도중에 에러가 발생했을 때 콜백.
        /// </summary>
        /// <param name="npResult">Np result.</param>
        void OnEndingBannerFailed(NPResult npResult);

        /// <summary>
        /// 배너를 닫았을때 호출.
        /// </summary>
        void OnEndingBannerDismiss();

        /// <summary>
        /// 배너에서 앱 종료.
        /// </summary>
        void OnEndingBannerExit();
    }
}
