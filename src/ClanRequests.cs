/*
 * Declares the clan request classes and the reply types they are read as; a request typed with
 * object has no reply shape of its own. Requests without a Set method build no body here. The
 * others fill Body in Set, passing HttpApi.Body alternating name and value arguments. The response
 * classes only hold the fields those replies carry.
 */
using System.Collections.Generic;
using HRBall.DataModel;

// The clan calls ClanView makes through HttpManager; each name gives its path (HttpApiRequest).

public class ClanDisbandRequest : HttpApiRequest<object> { }
public class ClanDisbandCancelRequest : HttpApiRequest<object> { }
public class ClanLeaveRequest : HttpApiRequest<object> { }
public class ClanAttendanceRequest : HttpApiRequest<ClanAttendanceResponse> { }
public class ClanAttendanceInfoRequest : HttpApiRequest<ClanAttendanceInfoResponse> { }
public class ClanMessagesRequest : HttpApiRequest<ClanMessagesResponse> { }

public class ClanIntroduceRequest : HttpApiRequest<object>
{
    public void Set(string introduce) { Body = HttpApi.Body("introduce", introduce); }
}

public class ClanNoticeRequest : HttpApiRequest<object>
{
    public void Set(string notice) { Body = HttpApi.Body("notice", notice); }
}

public class ClanMessagePostRequest : HttpApiRequest<ClanMessage>
{
    public void Set(string message) { Body = HttpApi.Body("message", message); }
}

public class ClanLobbyRequest : HttpApiRequest<ClanLobby>
{
    public void Set(int pageIndex, string clanName, object preferedTeam, object sortOption, object sortOrder)
    {
        // Five name and value pairs, in this order; the last three values are typed object, so any
        // value the caller has is handed on as it is.
        Body = HttpApi.Body("pageIndex", pageIndex, "clanName", clanName, "preferedTeam", preferedTeam, "sortOption", sortOption, "sortOrder", sortOrder);
    }
}

public class ClanMessageRequest : HttpApiRequest<object>
{
    /// <summary>
    /// messageId is a long, so ids larger than an int can hold still fit.
    /// </summary>
    public void Set(long messageId) { Body = HttpApi.Body("messageId", messageId); }
}

/// <summary>
/// The replies ClanView reads.
/// </summary>
public class ClanAttendanceResponse { public int attendanceBonusMstId; public int attendanceBonusDailyCount; }
public class ClanAttendanceInfoResponse { public List<ClanMember> clanWeeklyBonuses; }
public class ClanMessagesResponse { public List<ClanMessage> messages; }
