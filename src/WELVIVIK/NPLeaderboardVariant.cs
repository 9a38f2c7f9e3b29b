namespace WELVIVIK
{
    /// <summary>
    /// 리더보드 결과 수집시에 사용되는 변이값.
    /// </summary>
    public static class NPLeaderboardVariant
    {
        /// <summary>
        /// 공개적.
        /// </summary>
        public const int COLLECTION_PUBLIC = 0;
        /// <summary>
        /// SNS 페이스북 친구에 특화.
        /// </summary>
        public const int COLLECTION_SOCIAL = 1;

        /// <summary>
        /// 오늘 하루 결과 (24시간).
        /// </summary>
        public const int TIME_SPAN_DAILY = 0;
        /// <summary>
        /// 이번 주 결과 (7일).
        /// </summary>
        public const int TIME_SPAN_WEEKLY = 1;
        /// <summary>
        /// 전체 결과.
        /// </summary>
        public const int TIME_SPAN_ALL_TIME = 2;
    }
}
