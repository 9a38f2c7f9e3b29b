namespace WELVIVIK
{
    /// <summary>
    /// NPResponse에서 사용하는 에러코드입니다.
    /// </summary>
    public enum NPErrorCode
    {
        /// <summary>
        /// 성공.
        /// </summary>
        Success = 0,
        /// <summary>
        /// NPSN 예전 버전 사용자를 NPSN2 사용자로 업그레이드가 필요할 때 발생하는 에러입니다.
        /// </summary>
        CODE_USING_NPSN_USER_NEED_RESOLVE = 1202,

        /// <summary>
        /// 현재 사용자가 로그인한 계정에 대해 탈퇴 처리중. 계정 복구 단말기를 등록해야 탈퇴가 취소된다.
        /// </summary>
        CODE_WITHDRAWAL_PROCESSING_BY_THE_USER = 1301,

        /// <summary>
        /// 이메일 로그인에서 비밀번호가 일치하지 않을 경우
        /// </summary>
        CODE_EMAIL_LOGIN_PASSWORD_INVAILD = 1405,

        /// <summary>
        /// 인가가 필요한 상황
        /// </summary>
        CODE_NEED_AUTH = 2012,

        /// <summary>
        /// Json Parse 에러 발생
        /// </summary>
        CODE_PARSE_ERR1 = 10001,
        /// <summary>
        /// Json Parse 에러 발생
        /// </summary>
        CODE_PARSE_ERR2 = 10002,
        /// <summary>
        /// Json Parse 에러 발생
        /// </summary>
        CODE_PARSE_ERR3 = 10003,
        /// <summary>
        /// 네트워크 예외 발생.
        /// </summary>
        CODE_INVALID_NETWORK = 10004,
        /// <summary>
        /// 잘못된 파라미터로 호출되었음.
        /// </summary>
        CODE_INVALID_ARGS = 10005,
        /// <summary>
        /// 로그인 사용자 취소.
        /// </summary>
        CODE_LOGIN_USER_CANCELED = 10006,
        /// <summary>
        /// 네트워크 작업이 취소됨.
        /// </summary>
        CODE_NETWORK_CANCELED = 10007,
        /// <summary>
        /// 네트워크 작업중 타임아웃.
        /// </summary>
        CODE_NETWORK_TIMEOUT = 10008,
        /// <summary>
        /// 네트워크 에러.
        /// </summary>
        CODE_NETWORK_UNAVAILABLE = 10009,
        /// <summary>
        /// 네트워크 처리 중 알 수 없는 종료.
        /// </summary>
        CODE_NETWORK_CONNECTION_LOST = 10010,
        /// <summary>
        /// 이미 로그인되어 있음.
        /// </summary>
        CODE_ALREADY_LOGIN = 10011,
        /// <summary>
        /// 계정 복구에서 아이디 또는 비밀번호가 일치하지 않을 경우
        /// </summary>
        CODE_RECOVERY_USER_WRONG_ID_PW_ERROR = 10012,
        /// <summary>
        /// 계정 복구 중 사용자 취소.
        /// </summary>
        CODE_RECOVERY_USER_CANCELED = 10013,

        /// <summary>
        /// 쿠폰 입력 중 사용자 취소.
        /// </summary>
        CODE_PUT_COUPON_USER_CANCELED = 10101,
        /// <summary>
        /// 환전 신청 중 사용자 취소.
        /// </summary>
        CODE_SETTLEMENT_FUND_USER_CANCELED = 10102,
        /// <summary>
        /// 환전 신청 동의 거부.
        /// </summary>
        CODE_SETTLEMENT_FUND_DISAGREE = 10103,

        /// <summary>
        /// 네이버채널 로그인. 클라이언트 정보를 읽을 수 없음.
        /// </summary>
        CODE_NAVERCHN_LOGIN_READ_CLIENT_INFO_ERR = 32001,
        /// <summary>
        /// 네이버채널 로그인. 클라이언트 정보 없음.
        /// </summary>
        CODE_NAVERCHN_NOT_EXIST_CLIENT_INFO_ERR = 32002,
        /// <summary>
        /// 네이버채널 로그인 에러.
        /// </summary>
        CODE_NAVERCHN_LOGIN_FAILED = 32003,
        /// <summary>
        /// 네이버채널 토큰 새로고침 에러.
        /// </summary>
        CODE_NAVERCHN_REFRESH_TOKEN_FAILED = 32004,

        /// <summary>
        /// 등록되지 않은 배너.
        /// </summary>
        CODE_NOT_REGISTERED_BANNER = 90001,
        /// <summary>
        /// 배너가 노출되지 않았음.
        /// </summary>
        CODE_HAVENT_SHOW_BANNER = 90002,

        /// <summary>
        /// google 계정을 획득할 수 없음.
        /// </summary>
        CODE_FAILED_GET_GOOGLE_ACCOUNT = 90010,
        /// <summary>
        /// 구글 계정 연동 취소.
        /// </summary>
        CODE_USER_CANCEL_LINK_GOOGLE_ACCOUNT = 90011,
        /// <summary>
        /// 로그인이 되지 않았음.
        /// </summary>
        CODE_NOT_LOGINED_CYLETIX_COM = 90012,
        /// <summary>
        /// 구글 플레이 서비스 이용 불가 단말기.
        /// </summary>
        CODE_GOOGLE_PLAY_SERVICE_UNAVAILABLE = 90013,
        /// <summary>
        /// 승인되지 않은 로그인 요청 방식.
        /// </summary>
        CODE_UNAUTHORIZED_LOGIN_TYPE = 90014,
        /// <summary>
        /// 로그인 관련 정보를 찾을 수 없음.
        /// </summary>
        CODE_NOT_FOUND_LOGIN_INFO = 90015,

        /// <summary>
        /// SNS 로그인을 위해 임시로 연결한 상태임.
        /// </summary>
        CODE_TEMP_SNS_NOT_CONNECTED = 90016,

        /// <summary>
        /// 지정한 메일은 이미 사용중이라서 복구코드를 발급 할 수 없다.
        /// </summary>
        CODE_ALREADY_USING_EMAIL = 90100,
        /// <summary>
        /// 게스트 계정만 백업 실행 가능.
        /// </summary>
        CODE_BACKUP_NOT_GUEST_USER = 90101,
        /// <summary>
        /// 백업을 참조하려는 메일주소로 회원가입부터 해야 한다.
        /// </summary>
        CODE_RESTORE_NOT_SIGNUP = 90102,
        /// <summary>
        /// 복구코드가 존재하지 않거나 만료됨.
        /// </summary>
        CODE_RESTORE_CODE_INVALID = 90103,
        /// <summary>
        /// 백업 취소.
        /// </summary>
        CODE_BACKUP_CANCEL = 90104,
        /// <summary>
        /// 복구 취소.
        /// </summary>
        CODE_RESTORE_CANCEL = 90105,
        /// <summary>
        /// 계정 복구하려는 이메일로 어카운트 이관이 시도되어 복구 실패.
        /// </summary>
        CODE_RESTORE_FAIL_EMAIL_MIGRATION = 90106,
        /// <summary>
        /// 백업 시도한 이메일로 이미 어카운트 이관이 시도되어 백업 실패.
        /// </summary>
        CODE_BACKUP_FAIL_EMAIL_USING = 90107,

        /// <summary>
        /// 페이스북 오류.
        /// </summary>
        CODE_FBLOGIN_FAIL = 90501,
        /// <summary>
        /// 페이스북 그래프 오류.
        /// </summary>
        CODE_FBGRAPHAPI_FAIL = 90502,
        /// <summary>
        /// 페이스북 오류.
        /// </summary>
        CODE_FB_INVALID_APPID_OR_HASHKEY = 90503,
        /// <summary>
        /// 페이스북 오류.
        /// </summary>
        CODE_FB_UNKNOWN_ERR = 90504,
        /// <summary>
        /// 페이스북 me() 오류.
        /// </summary>
        CODE_FB_ME_FAILED = 90505,
        /// <summary>
        /// 페이스북 게시하기.
        /// </summary>
        CODE_FB_LOAD_FBSESSION_FAILED_IN_ON_ACT_RESULT = 90506,
        /// <summary>
        /// 페이스북 게시하기.
        /// </summary>
        CODE_FB_GET_WRITE_PERM_FAILED = 90507,
        /// <summary>
        /// 페이스북 게시하기.
        /// </summary>
        CODE_FB_SESSION_CLOSED_DURING_FEED = 90508,
        /// <summary>
        /// 페이스북 연결실패
        /// </summary>
        CODE_FB_NOT_CONNECT = 90509,
        /// <summary>
        /// 페이스북 토큰 획득 실패
        /// </summary>
        CODE_FB_GET_ACCESSTOKEN_FAILED = 90510,

        /// <summary>
        /// 구글 플러스 오류.
        /// </summary>
        CODE_GPLUS_GET_PERSON_FAILED = 90601,
        /// <summary>
        /// 구글 플러스 오류.
        /// </summary>
        CODE_GPLUS_GET_TOKEN_FAILED = 90602,
        /// <summary>
        /// 구글 플러스 오류.
        /// </summary>
        CODE_GPLUS_GET_USERINFO_CONNECT_FAILED = 90603,
        /// <summary>
        /// 구글 플러스 오류.
        /// </summary>
        CODE_GPLUS_GET_FRIENDS_CONNECT_FAILED = 90604,
        /// <summary>
        /// 구글 플러스 오류.
        /// </summary>
        CODE_GPLUS_GAME_LOAD_ACHEIVE_FAIL = 90605,
        /// <summary>
        /// 구글 플러스 오류.
        /// </summary>
        CODE_GPLUS_GET_FRIENDS_LOAD_DATA_FAILED = 90606,
        /// <summary>
        /// 구글 플러스 오류.
        /// </summary>
        CODE_EXPIRE_GPLUS_TOKEN = 90607,
        /// <summary>
        /// 구글 플러스 오류.
        /// </summary>
        CODE_GPLUSLOGIN_GET_USERINFO_FAIL = 90608,
        /// <summary>
        /// 구글 플러스 오류.
        /// </summary>
        CODE_GPLUS_GET_USERINFO_FAIL = 90609,
        /// <summary>
        /// 구글 플러스 오류.
        /// </summary>
        CODE_GPLUSLOGIN_FAIL = 90610,

        /// <summary>
        /// 다음채널 오류.
        /// </summary>
        CODE_DAUMCHN_NOT_EXIST_CLIENT_INFO_ERR = 90701,
        /// <summary>
        /// 다음채널 오류.
        /// </summary>
        CODE_DAUMCHN_INVALID_AUTH_REQUEST = 90702,
        /// <summary>
        /// 다음채널 오류.
        /// </summary>
        CODE_DAUMCHN_UNAUTH_CLIENT = 90703,
        /// <summary>
        /// 다음채널 오류.
        /// </summary>
        CODE_DAUMCHN_ACCESS_DENIED = 90704,
        /// <summary>
        /// 다음채널 오류.
        /// </summary>
        CODE_DAUMCHN_UNSUPPORTED_RESPONSE_TYPE = 90705,
        /// <summary>
        /// 다음채널 오류.
        /// </summary>
        CODE_DAUMCHN_INVALID_SCOPE = 90706,
        /// <summary>
        /// 다음채널 오류.
        /// </summary>
        CODE_DAUMCHN_TOKEN_EXPIRED = 90707,

        /// <summary>
        /// 구글플러스게임 업적에러.
        /// </summary>
        CODE_GGAME_LOAD_ACHEIVE_FAIL = 90801,

        /// <summary>
        /// 트위터 오류.
        /// </summary>
        CODE_TWITTER_AUTH_FAIL = 90801,
        /// <summary>
        /// 트위터 이미 인증
        /// </summary>
        CODE_TWITTER_ALREADY_AUTH_FAIL = 90802,
        /// <summary>
        /// 트위터 사용 불가
        /// </summary>
        CODE_TWITTER_NOT_ENABLED = 90803,
        /// <summary>
        /// 요청 토큰 획득 실패
        /// </summary>
        CODE_TWITTER_GET_REQUEST_TOKEN_FAIL = 90804,
        /// <summary>
        /// 사용자 정보 획득 실패
        /// </summary>
        CODE_TWITTER_SHOW_USER_FAILED = 90805,
        /// <summary>
        /// 트위터 설정 check 필요
        /// </summary>
        CODE_NEED_CHECK_TWITTER_SETTING = 90806,
        /// <summary>
        /// 토큰 설정 실패
        /// </summary>
        CODE_TWITTER_TOKEN_SETUP_FAIL = 90807,
        /// <summary>
        /// 토큰 획득 실패
        /// </summary>
        CODE_TWITTER_GET_TOKEN_FAIL = 90808,
        /// <summary>
        /// 친구 획득 실패
        /// </summary>
        CODE_TWITTER_GET_FRIENDS_FAIL = 90809,

        /// <summary>
        /// sns connector 친구목록 가져오기 실패.
        /// </summary>
        CODE_GET_FRIENDS_FAILED = 91001,
        /// <summary>
        /// sns connector 연결되지 않음.
        /// </summary>
        CODE_SNS_NOT_CONNECTED = 91002,
        /// <summary>
        /// sns connector 이미 로그인됨.
        /// </summary>
        CODE_SNS_ALREADY_LOGIN = 91003,
        /// <summary>
        /// sns connector 로그인된 상태에서 연결을 끊을 수 없음.
        /// </summary>
        CODE_SNS_DONT_DISCONNECT_LOGINED_SNS = 91004,
        /// <summary>
        /// 게스트 유저에 대해서 sns connector 연결을 시도했습니다.
        /// </summary>
        CODE_SNS_DONT_CONNECT_WITH_GUEST = 91005,
        /// <summary>
        /// sns connector 유저 정보 가져오기 실패.
        /// </summary>
        CODE_SNS_GET_USERINFO_FAILED = 91006,
        /// <summary>
        /// sns connector invite 실패.
        /// </summary>
        CODE_SNS_INVITE_FAILED = 91007,

        /// <summary>
        /// 권한이 없는 api를 호출함.
        /// </summary>
        CODE_PERMISSION_DENIED = 92000,

        /// <summary>
        /// 프로모션 정보 가져오기 실패.
        /// </summary>
        CODE_PROMOTION_DATA_EMPTY = 95001,
        /// <summary>
        /// 프로모션 이미지 획득 실패.
        /// </summary>
        CODE_PROMOTION_IMAGE_LOAD_FAIL = 95002,

        /// <summary>
        /// 약관 동의 정보 서버 업데이트 실패.
        /// </summary>
        CODE_SAVE_TERMS_OF_AGREE_FAIL = 99001,

        /// <summary>
        /// SNS 포스트에 실패 한 경우.
        /// </summary>
        CODE_SNS_POST_FAILED = 90909090
    };
}
