using HRBall.DataModel;

// The clan home call ClanView makes through HttpManager (waits on Clan, which builds with the data model).

public class ClanHomeSummaryRequest : HttpApiRequest<ClanHomeSummaryResponse> { }

/// <summary>
/// The reply ClanView reads: the player's own clan.
/// </summary>
public class ClanHomeSummaryResponse { public Clan clanHomeSummary; }
