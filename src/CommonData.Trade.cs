using System.Collections.Generic;
using HRBall.Data;
using HRBall.DataModel;

public partial class CommonData
{
  /// <summary>
  /// The listing being registered, set when TradeRegisterPopup opens to register; ClearBeforeTrade forgets it.
  /// </summary>
  public static TradeRegisterInfo tradeRegisterInfo;

  /// <summary>
  /// The trade tickets the last trade list held (TradeView).
  /// </summary>
  public static List<TradeTicket> ticketInfo;

  /// <summary>
  /// Forgets the listing prepared before the trade register, once it is sent.
  /// </summary>
  public static void ClearBeforeTrade()
  {
    tradeRegisterInfo = null;
  }
}
