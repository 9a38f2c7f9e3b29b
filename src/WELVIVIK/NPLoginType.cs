namespace WELVIVIK
{
    /// <summary>
    /// <para>NPSDK에서 로그인 시도할 타입을 정의한 상수.</para>
    /// </summary>
    public enum NPLoginType
    {
        /// <summary>
        /// 로그인 X
        /// </summary>
        NPLoginTypeNotLogined = -1,
        /// <summary>
        /// 기본적으로 사용되는 NPSDK 로그인.
        /// </summary>
        NPLoginTypeDefault = 0,
        /// <summary>
        /// NXCom 로그인.
        /// </summary>
        NPLoginTypeNXCom = 1,
        /// <summary>
        /// NPSDK의 창을 사용해 Naver Channel 로그인.
        /// </summary>
        NPLoginTypeNaverChannel = 3,
        /// <summary>
        /// NPSDK의 창을 사용해 email 로그인.
        /// </summary>
        NPLoginTypeEmail = 4,
        /// <summary>
        /// 페이스북 로그인.
        /// </summary>
        NPLoginTypeFaceBook = 101,
        /// <summary>
        /// 트위터 로그인.
        /// </summary>
        NPLoginTypeTwitter = 102,
        /// <summary>
        /// 구글 플러스 로그인.
        /// </summary>
        NPLoginTypeGooglePlus = 103,
        /// <summary>
        /// 네이버 로그인.
        /// </summary>
        NPLoginTypeNaver = 104,
        /// <summary>
        /// 게스트 로그인.
        /// </summary>
        NPLoginTypeGuest = 9999
    }
}
