using System;

using UnityEngine;

using Valvador;
using Valvador.UI;
using Valvador.Http;
using Valvador.Data;
using Valvador.LitJson;

using SimpleJSON;

using HRBall.Popup;
using HRBall.DataModel;
using HRBall.Common;
using HRBall.View;

public class CyletixSessionData{
	public string npsn;
	public string npToken;
	
	public CyletixSessionData(){
	}
}

public partial class NPListener : WELVIVIK.INPListenerType, WELVIVIK.INPListener
{
	public WELVIVIK.NPResult Result { get; private set; }
	public bool IsDone { get { return Result != null; } }
	
	public void OnResult(WELVIVIK.NPResult npResult)
	{
		Result = npResult;
	}
}

public class ToyManager : SingletonMonoBehaviour<ToyManager>, WELVIVIK.INPListenerType, WELVIVIK.INPListener, WELVIVIK.INPRecvNotificationListener, WELVIVIK.INPBannerListener, WELVIVIK.INPPlateListener{
	protected override void OnAwakeSingleton() {
		DontDestroyOnLoad(this);
		WELVIVIK.NPAccount.Instance.pushInit((WELVIVIK.INPRecvNotificationListener)this, "YOUR_PUSH_SENDER_ID");//sender id
	}
	
	public NPListener ToyEnter() {
		NPListener listener = new NPListener();
		WELVIVIK.NPAccount.Instance.EnterToy(listener);
		return listener;
	}
	
	public NPListener ToyLogin()
	{
		NPListener listener = new NPListener();
		WELVIVIK.NPAccount.Instance.Login((WELVIVIK.INPListener)listener);
		return listener;
	}

	public NPListener ToyLogin(WELVIVIK.NPLoginType type)
	{
		NPListener listener = new NPListener();
		WELVIVIK.NPAccount.Instance.Login(type, (WELVIVIK.INPListener)listener);
		return listener;
	}

	public NPListener ToyConnectGamePlatform()
	{
		NPListener listener = new NPListener();
		WELVIVIK.NPAccount.Instance.ConnectGamePlatform(listener);
		return listener;
	}
	
	public NPListener ToyDisConnectGamePlatform()
	{
		NPListener listener = new NPListener();
		WELVIVIK.NPAccount.Instance.DisconnectGamePlatform(listener);
		return listener;
	}
	
	public bool ToyIsEnableGamePlatform()
	{
		return WELVIVIK.NPAccount.Instance.IsEnableGamePlatform();
	}

	public NPListener ToyLogout()
	{
		NPListener listener = new NPListener();
		WELVIVIK.NPAccount.Instance.Logout(listener);
		return listener;
	}
	
	public NPListener ToyGetUserInfo()
	{
		NPListener listener = new NPListener();
		WELVIVIK.NPAccount.Instance.GetUserInfo(listener);
		return listener;
	}
	
	public NPListener ToyUnregisterService()
	{
		NPListener listener = new NPListener();
		WELVIVIK.NPAccount.Instance.UnregisterService(listener);
		return listener;
	}
	
	public NPListener ToyGetLoginType()
	{
		NPListener listener = new NPListener();
		WELVIVIK.NPAccount.Instance.GetLoginType((WELVIVIK.INPListener)listener);
		return listener;
	}
	
	public NPListener ToyUnlockAchievement(string id)
	{
		NPListener listener = new NPListener();
		WELVIVIK.NPAccount.Instance.unlockAchievementImmediate(id, listener);
		return listener;
	}
	
	public NPListener ToyIncrementAchievement(string id, int amound)
	{
		NPListener listener = new NPListener();
		WELVIVIK.NPAccount.Instance.incrementAchievementImmediate(id, amound, listener);
		return listener;
	}

	public NPListener ToySetStepsAchievement(string id, int amound)
	{
		NPListener listener = new NPListener();
		WELVIVIK.NPAccount.Instance.setStepsAchievementImmediate(id, amound, listener);
		return listener;
	}

	public void CheckTokenExpired(){
		NPListener listener = new NPListener ();
		WELVIVIK.NPAccount.Instance.GetUserInfo (listener);
	}
	
	public void ShowCustomerCenter(){
		WELVIVIK.NPCSInfo csInfo = new WELVIVIK.NPCSInfo();
		csInfo["UserID"] = CommonData.user.memberCode;
		csInfo["TeamName"] = CommonData.team.name;
		WELVIVIK.NPAccount.Instance.ShowCustomerService(csInfo, (WELVIVIK.INPPlateListener)this);
	}
	
	// 利用規約
	public void ShowTerms() {
		WELVIVIK.NPAccount.Instance.ShowHelpCenter (null);
	}
	
	// お知らせ
	public void ShowNotice() {
		WELVIVIK.NPAccount.Instance.ShowNotice ();
	}
	
	// よくあるご質問
	public void ShowFAQ() {
		WELVIVIK.NPAccount.Instance.ShowFAQ();
	}
	
	// ログアウト
	public void Logout() {
		WELVIVIK.NPAccount.Instance.Logout(this);
	}

	// Webview表示
	public void ShowWebView(string title, string url) 
	{
		WELVIVIK.NPAccount.Instance.ShowWeb(title, url);
	}

	public void ShowTestPopup(){
		UIManager.Instance.Popup<MessagePopup>().Open("TestPopup");
	}

	// TF通知
	public enum PushType{
		Ball = 1,
		TeamFacility1,
		TeamFacility2,
		TeamFacility3,
		TeamFacility4,
		TeamFacility5,
		TeamFacility6,
		TeamFacility7,
		TeamFacility8,
		TeamFacility9,
		TeamFacility10,
		TeamFacility11,
		TeamFacility12,
		TeamFacility13,
		TeamFacility14,
		TeamFacility15,
		TeamFacility16,
		TeamFacility17,
		TeamFacility18,
		TeamFacility19,
		TeamFacility20,
			
	}

	public void CancelAllLocalPush(){
		WELVIVIK.NPAccount.Instance.cancelAllLocalPush();
	}

	public void CancelTypeAllLocalPush(PushType pushType){
		if(pushType == PushType.Ball){
			WELVIVIK.NPAccount.Instance.cancelLocalPush((int)PushType.Ball);
		}else{
			for(int i = (int)PushType.TeamFacility1;i < (int)PushType.TeamFacility13;i++){
				WELVIVIK.NPAccount.Instance.cancelLocalPush(i);
			}
		}
	}
	public void DispatchLocalPush(PushType pushType,string message,long remainSec,string moveTarget) {
		DispatchLocalPush(pushType,message,Convert.ToInt32(remainSec),moveTarget);
	}

	public void DispatchLocalPush(PushType pushType,string message,int remainSec,string moveTarget) {
		if (!DispatchablePush(pushType)){
			return;
		}
	    WELVIVIK.NPNotificationTime notificationTime = new WELVIVIK.NPNotificationTime(0, 0, 0, 0, 0, remainSec);// after sec
	    
	    WELVIVIK.NPNotificationData notificationData = new WELVIVIK.NPNotificationData((int)pushType, message, moveTarget, notificationTime,WELVIVIK.NPAccount.LOCAL_PUSH_TYPE_AFTER);
		WELVIVIK.NPAccount.Instance.cancelLocalPush((int)pushType);
		WELVIVIK.NPAccount.Instance.dispatchLocalPush(notificationData);
	}
	
	private bool DispatchablePush(PushType pushType){
		//Local Pushオフチェック
		if(PlayerPrefs.GetString("AllPush", "True") != "True")
		{
			return false;
		}
		if(pushType == PushType.Ball){
			if(PlayerPrefs.GetString("BallPush", "True") != "True") {
				return false;
			}
		}else if(pushType >= PushType.TeamFacility1){
			//チームトレーニングオフチェック
			if(PlayerPrefs.GetString("TeamFacilityPush", "True") != "True") {
				return false;
			}
		}
		return true;
	}

	public void ShowOfficialHome()
	{
		SingletonMonoBehaviour<ToyManager>.Instance.ShowWebView("公式ホームページ", "http://official-site.example/game/");
	}
	
	public void ShowBasePlate(){
		WELVIVIK.NPAccount.Instance.ShowPlate(0, (WELVIVIK.NPCSInfo)null);
	}
	
	public void ShowPromotionBanner(){
		WELVIVIK.NPAccount.Instance.ShowBanner("1", this);
	}

	// NPAccount インターフェース クラスにある処理が成功/失敗した場合に呼ばれるメソッド
	public void OnResult(WELVIVIK.NPResult npResult)
	{
		int errorCode = npResult.resultJson["errorCode"].AsInt;
		if(errorCode == 0)
		{
			switch(npResult.requestTag){
			case WELVIVIK.NPRequestTypeTag.NPRequestTypeGetUserInfo:
				// SDKの内部動作
				break;
			case WELVIVIK.NPRequestTypeTag.NPRequestTypeLogout:
				#if UNITY_IPHONE
				UIManager.Instance.LoadLevel("Intro");
				#else
				PopupState messageBox = UIManager.Instance.Popup<MessagePopup>().Open(Localization.Get("settings_logout_text02"));
				messageBox.OnClose  = delegate(PopupState p){
					UIManager.Instance.LoadLevel("Intro");
				};
				#endif
				break;
			case WELVIVIK.NPRequestTypeTag.NPRequestTypeUnregisterSVC:
				UIManager.Instance.LoadLevel("Intro");
				break;
			default:
				Debug.LogError("Request Tag : " + npResult.requestTag);
				break;
			}
		}
		else if (WELVIVIK.NPAccount.Instance.isAuthCrashError(errorCode))
		{
			string message = Localization.Get("warning_message_text05");
			message += "\n\n";
			message += string.Format(Localization.Get("warning_message_cause01"), errorCode);
			PopupState messageBox = UIManager.Instance.Popup<MessagePopup>().Open(message);
			
			messageBox.OnClose = delegate(PopupState p){
				UIManager.Instance.LoadLevel("Intro");
			};
		}
		else
		{
			string message = Localization.Get("warning_message_text05");
			message += "\n\n";
			message += string.Format(Localization.Get("warning_message_cause01"), errorCode);
			UIManager.Instance.Popup<MessagePopup>().Open(message);
		}
	}

    public void OnActionPerformedResult(WELVIVIK.NPResult npResult)
    {
		int errorCode = npResult.resultJson["errorCode"].AsInt;
	    string result = npResult.resultJson.ToString();
	
	    if(npResult.requestTag == WELVIVIK.NPRequestTypeTag.NPRequestTypePlateButtonClick)
	    {
	        if(errorCode == 0)
	        {
		    	JSONNode jsonResult = npResult.resultJson;
		    	string menu = (string)jsonResult["result"]["menu"];
			    PopupState messageBox = UIManager.Instance.Popup<MessagePopup>().Open(menu);
		    	messageBox.OnClose  = delegate(PopupState p){
					ShowTestPopup();
		    	};
    		}
    	}
	}
	
    public void OnBannerClick(string landInfo)
    {
	}

	public void OnBannerFailed(WELVIVIK.NPResult npResult){
		UIView view = UIManager.Instance.CurrentView;
		if(view is LobbyView){
			LobbyView lobbyView = view as LobbyView;
			if(lobbyView.IsMovePushAction){
				string queryMsg = HRBallUIManager.Instance.GetStartMenuData();
				if(queryMsg != string.Empty){
					HRBallUIManager.Instance.MoveLinkTarget(queryMsg);
				}
			}
		}
	}

    public void OnBannerDismiss()
    {
    }
    
    public void OnRecvNotification(JSONNode recvNotification)
    {
    	string msg = recvNotification.ToString();
    	Debug.LogWarning(msg);
    }

	public NPListener ToyPush() {
		NPListener listener = new NPListener();
		WELVIVIK.NPAccount.Instance.ShowPushNSms(listener);
    	return listener;
	}
}
