/*
 * Declares two enums with explicit numbers: social network identifiers starting at 101, and
 * request-type tags that name each operation. The tags fall into numbered bands. General requests
 * run from 0 to 55. Social connect, disconnect, user info, post, share, backup and plate tags
 * begin at 7000. Game platform operations begin at 8002, and login variants run from 9000 to
 * 10000. Because every value is written out, the bands can grow without shifting the numbers of
 * existing tags.
 */
using UnityEngine;

using Valvador.LitJson;
using Valvador.Http;
using Valvador.UI;

namespace WELVIVIK
{
	/// <summary>
	/// Values start at 101, so default(NPSnsType) is 0 and matches no named member.
	/// </summary>
	public enum NPSnsType : int
	{
		NPSnsTypeFaceBook	= 101,
		NPSnsTypeTwitter	= 102,
		NPSnsTypeGooglePlus = 103
	}

	/// <summary>
	/// Values are explicit and sparse, so any int stored or compared against a tag depends on these
	/// exact numbers, and renumbering a member changes what that int means.
	/// </summary>
	public enum NPRequestTypeTag
	{
		/// <summary>
		/// Members 0 to 55 run without gaps, so the next general request would take 56.
		/// </summary>
		NPRequestTypeLoginWithNX = 0,
		NPRequestTypeGetTerms = 1,
		NPRequestTypeAgreeTerms = 2,
		NPRequestTypeLogout	= 3,
		NPRequestTypeUnregisterSVC = 4,
		NPRequestTypeGetUserInfo = 5,
		NPRequestTypeCreateNPToken = 6,
		NPRequestTypeEditUserInfo = 7,
		NPRequestTypeRegisterPush = 8,
		NPRequestTypeUnregisterPush = 9,
		NPRequestTypeGetSvcInfo = 10,
		NPRequestTypeEncryptForJoinNXKWithGPlus = 11,
		NPRequestTypeEncryptForNXKRealNameAuthentication = 12,
		NPRequestTypeGetFriends = 13,
		NPRequestTypeGetBannerList = 14,
		NPRequestTypeGetCyletixSN = 15,
		NPRequestTypeGetInitData = 16,
		NPRequestTypePutCouponPin = 17,
		NPRequestTypeIncrBannerClickCount = 18,
		NPRequestTypeGetSvcInfoForCS = 19,
		NPRequestTypeRecoverUser = 20,
		NPRequestTypeCheckEmailAccountRegistered = 21,
		NPRequestTypeEmailAccountSignUp = 22,
		NPRequestTypeEmailAccountResetPassword = 23,
		NPRequestTypeGetClientID = 24,
		NPRequestTypeGetPlateInfo = 25,
		NPRequestTypeGetTermsList = 26,
		NPRequestTypeGetGameInfo = 27,
		NPRequestTypeGetNPSNs = 28,
        NPRequestTypeGetTokenList = 29,
        NPRequestTypeGameServiceScreen = 30,
        NPRequestTypeSaveTermsOfAgree = 31,
		NPRequestTypeGetCountry = 32,
		NPRequestTypeGetEmailUserInfo = 33,
		NPRequestTypeCreateMGToken = 34,
		NPRequestTypeValidateMGToken = 35,
		NPRequestTypeGetMigrationInfo = 36,
		NPRequestTypeMigration = 37,
		NPRequestTypeEnterToy = 38,
		NPRequestTypeOnPush = 39,
		NPRequestTypeOffPush = 40,
		NPRequestTypeGetPolicy = 41,
		NPRequestTypeValidatePolicy = 42,
		NPRequestTypeBannerClick = 43,
		NPRequestTypeBannerClosed = 44,
		NPRequestTypeEndingBannerClick = 45,
		NPRequestTypeEndingBannerExit = 46,
		NPRequestTypeEndingBannerClosed = 47,
		NPRequestTypeRequestPermissions = 48,
		NPRequestTypeGetPromotion = 49,
		NPRequestTypeShowPromotion = 50,
		NPRequestTypeRecvRemoteNotification = 51,
		NPRequestTypeShowNotice = 52,
		NPRequestTypeGetAdId = 53,
		NPRequestTypePromotionMeta = 54,
		NPRequestTypePromotionPid = 55,

		/// <summary>
		/// Connect and disconnect each start with a generic tag, followed by Facebook, Twitter and
		/// GPlus in that order, e.g. 7050 is the generic disconnect and 7051 is Facebook.
		/// </summary>
		NPRequestTypeSNSConnect = 7000,
		NPRequestTypeSNSConnectWithFacebook = 7001,
		NPRequestTypeSNSConnectWithTwitter = 7002,
		NPRequestTypeSNSConnectWithGPlus = 7003,
		
		NPRequestTypeSNSDisconnect = 7050,
		NPRequestTypeSNSDisconnectWithFacebook = 7051,
		NPRequestTypeSNSDisconnectWithTwitter = 7052,
		NPRequestTypeSNSDisconnectWithGPlus = 7053,
		
		/// <summary>
		/// Unlike the two blocks above, this block has no generic tag, so Facebook takes the round
		/// hundred itself.
		/// </summary>
		NPRequestTypeSNSGetUserInfoWithFacebook = 7100,
		NPRequestTypeSNSGetUserInfoWithTwitter = 7101,
		NPRequestTypeSNSGetUserInfoWithGPlus = 7102,
		
		NPRequestTypeGetSnsConnectionStatus = 7200,
		
		/// <summary>
		/// Post tags pair a plain post with an image post for each network: 7300 and 7301 for
		/// Facebook, 7302 and 7303 for GooglePlus.
		/// </summary>
		NPRequestTypePostFacebook = 7300,
		NPRequestTypePostImageFacebook = 7301,
		NPRequestTypePostGooglePlus = 7302,
		NPRequestTypePostImageGooglePlus = 7303,
		
		NPRequestTypeFetchDeferredAppLink = 7400,
		NPRequestTypeAppInviteFacebook = 7401,
		NPRequestTypeShareFacebook = 7402,
		
		NPRequestTypeDataBackup = 7500,
		NPRequestTypeDataRestore = 7501,
		
		NPRequestTypePlateButtonClick = 7600,

		/// <summary>
		/// Game platform tags have no NPRequestType prefix and begin at 8002, leaving 8000 and 8001
		/// unassigned.
		/// </summary>
		LoadAchievementData = 8002,
		IncrementAchievementImmediate = 8003,
		UnlockAchievementImmediate = 8004,
		SetStepsAchievementImmediate = 8005,
		SubmitScoreImmediate = 8006,
		LoadCurrentPlayerScore = 8007,
		ConnectGamePlatform = 8008,
		DisconnectGamePlatform = 8009,
		ScreenCapture = 8010,
		GetPlayerStats = 8011,
		LogoutGamePlatform = 8012,

        /// <summary>
        /// 9000 is the generic login, and network-specific logins sit just below 10000, with 9990
        /// and 9994 unassigned.
        /// </summary>
        NPRequestTypeLogin = 9000,
        NPRequestTypeLoginWithNXNet = 9987,
		NPRequestTypeLoginWithPlayPark = 9988,
		NPRequestTypeLoginWithMapleId = 9989,
		NPRequestTypeLoginWithNaver = 9991,
		NPRequestTypeLoginWithTwitter = 9992,
		NPRequestTypeLoginWithEmail = 9993,
		NPRequestTypeLoginWithNaverChannel = 9995,
		NPRequestTypeLoginWithKakao = 9996,
		NPRequestTypeLoginWithGPlus = 9997,
		NPRequestTypeLoginWithFB = 9998,
		NPRequestTypeLoginWithGuest = 9999,
		/// <summary>
		/// Follows the login block at 10000, the largest tag value.
		/// </summary>
		NPRequestTypeGetLoginType = 10000
	};
}
