using HRBall.DataModel;

// The derby results MiniGameView sends when a stage ends; each name gives its path (HttpApiRequest):
// POST /api/homerun-derby-result with a HomerunDerbyResultParam, /api/strike-derby-result with a StrikeDerbyResultParam.

public class HomerunDerbyResultRequest : HttpApiRequest<MiniGameResultRespone> { }
public class StrikeDerbyResultRequest : HttpApiRequest<MiniGameResultRespone> { }
