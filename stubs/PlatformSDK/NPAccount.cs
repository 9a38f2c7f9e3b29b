// Stands in for the platform sign-in SDK (WELVIVIK NPAccount): a local account with a token, no
// network and no SDK screens. Its listener interfaces and enums are the project's own (src/WELVIVIK),
// so this folder is compiled with src (see src/HRBall.csproj), not with stubs/Stubs.csproj.
using System;
using System.Collections.Generic;

namespace WELVIVIK
{
	/// <summary>
	/// The SDK's account entry point. Every call that takes a listener answers it at once with an
	/// NPResult whose resultJson holds "errorCode" (0 on success) and, for the sign-in calls, "result"
	/// with the local account's npSN, npToken, memberCode and loginType.
	/// </summary>
	public partial class NPAccount
	{
		public const int LOCAL_PUSH_TYPE_AFTER = 1;

		static NPAccount instance;
		public static NPAccount Instance
		{
			get { return instance ?? (instance = new NPAccount()); }
		}

		long npSN;
		string npToken;
		NPLoginType loginType = NPLoginType.NPLoginTypeNotLogined;
		bool gamePlatform;
		NPLocale locale;
		NPCountry country;
		INPListenerType pushListener;
		readonly Dictionary<int, NPNotificationData> localPushes = new Dictionary<int, NPNotificationData>();

		/// <summary>
		/// True while the local account is signed in.
		/// </summary>
		public bool IsLogined
		{
			get { return npToken != null; }
		}

		public void setLocale(NPLocale locale) { this.locale = locale; }

		public void setCountry(NPCountry country) { this.country = country; }

		public void pushInit(INPListenerType listener, string senderId) { pushListener = listener; }

		public void EnterToy(INPListenerType listener)
		{
			Answer(listener, NPRequestTypeTag.NPRequestTypeEnterToy, 0, null);
		}

		public void Login(INPListenerType listener)
		{
			Login(NPLoginType.NPLoginTypeGuest, listener);
		}

		/// <summary>
		/// Signs the local account in (a new token each time) and answers with it.
		/// </summary>
		public void Login(NPLoginType type, INPListenerType listener)
		{
			if (npSN == 0)
				npSN = 1;
			npToken = Guid.NewGuid().ToString("N");
			loginType = type;
			Answer(listener, NPRequestTypeTag.NPRequestTypeLogin, 0, AccountJson());
		}

		public void Logout(INPListenerType listener)
		{
			SignOut();
			Answer(listener, NPRequestTypeTag.NPRequestTypeLogout, 0, null);
		}

		public void GetUserInfo(INPListenerType listener)
		{
			AnswerAccount(listener, NPRequestTypeTag.NPRequestTypeGetUserInfo);
		}

		public void GetLoginType(INPListenerType listener)
		{
			Answer(listener, NPRequestTypeTag.NPRequestTypeGetLoginType, 0, "{\"loginType\":" + (int)loginType + "}");
		}

		public void UnregisterService(INPListenerType listener)
		{
			SignOut();
			npSN = 0;
			Answer(listener, NPRequestTypeTag.NPRequestTypeUnregisterSVC, 0, null);
		}

		public void ConnectGamePlatform(INPListenerType listener)
		{
			gamePlatform = true;
			Answer(listener, NPRequestTypeTag.ConnectGamePlatform, 0, null);
		}

		public void DisconnectGamePlatform(INPListenerType listener)
		{
			gamePlatform = false;
			Answer(listener, NPRequestTypeTag.DisconnectGamePlatform, 0, null);
		}

		public bool IsEnableGamePlatform() { return gamePlatform; }

		public void unlockAchievementImmediate(string id, INPListenerType listener)
		{
			Answer(listener, NPRequestTypeTag.UnlockAchievementImmediate, 0, null);
		}

		public void incrementAchievementImmediate(string id, int amount, INPListenerType listener)
		{
			Answer(listener, NPRequestTypeTag.IncrementAchievementImmediate, 0, null);
		}

		public void setStepsAchievementImmediate(string id, int amount, INPListenerType listener)
		{
			Answer(listener, NPRequestTypeTag.SetStepsAchievementImmediate, 0, null);
		}

		/// <summary>
		/// The codes after which the client must sign in again.
		/// </summary>
		public bool isAuthCrashError(int errorCode)
		{
			return errorCode == (int)NPErrorCode.CODE_NEED_AUTH || errorCode == (int)NPErrorCode.CODE_NOT_FOUND_LOGIN_INFO;
		}

		// The SDK's own screens (customer service, help, notice, FAQ, web, plate, banner, push
		// settings) are not there; opening one does nothing.
		public void ShowCustomerService(NPCSInfo csInfo, INPListenerType listener) { }
		public void ShowHelpCenter(INPListenerType listener) { }
		public void ShowNotice() { }
		public void ShowFAQ() { }
		public void ShowWeb(string title, string url) { }
		public void ShowPlate(int plateId, NPCSInfo csInfo) { }
		public void ShowBanner(string bannerId, INPListenerType listener) { }
		public void ShowPushNSms(INPListenerType listener) { }

		/// <summary>
		/// Local notifications are kept by id until cancelled; nothing is shown.
		/// </summary>
		public void dispatchLocalPush(NPNotificationData data) { localPushes[data.id] = data; }

		public void cancelLocalPush(int id) { localPushes.Remove(id); }

		public void cancelAllLocalPush() { localPushes.Clear(); }

		internal void SignOut()
		{
			npToken = null;
			loginType = NPLoginType.NPLoginTypeNotLogined;
		}

		/// <summary>
		/// Answers with the account, or with CODE_NEED_AUTH when nobody is signed in.
		/// </summary>
		internal void AnswerAccount(INPListenerType listener, NPRequestTypeTag tag)
		{
			if (IsLogined)
				Answer(listener, tag, 0, AccountJson());
			else
				Answer(listener, tag, (int)NPErrorCode.CODE_NEED_AUTH, null);
		}

		string AccountJson()
		{
			return "{\"npSN\":" + npSN + ",\"npToken\":\"" + npToken + "\",\"memberCode\":\"" + npSN
				+ "\",\"loginType\":" + (int)loginType + "}";
		}

		/// <summary>
		/// Calls the listener's OnResult through whichever listener interface declares it (the
		/// interfaces are the project's, so they are reached by name as the SDK's messages are).
		/// </summary>
		internal static void Answer(INPListenerType listener, NPRequestTypeTag tag, int errorCode, string resultJson)
		{
			if (listener == null)
				return;
			NPResult result = new NPResult(tag, "{\"errorCode\":" + errorCode + ",\"result\":" + (resultJson ?? "{}") + "}");
			foreach (Type i in listener.GetType().GetInterfaces())
			{
				var m = i.GetMethod("OnResult");
				if (m != null)
				{
					m.Invoke(listener, new object[] { result });
					return;
				}
			}
		}
	}
}
