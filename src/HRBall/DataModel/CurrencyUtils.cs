namespace HRBall.DataModel
{
	/// <summary>
	/// Currency 관련 Utils Class
	/// </summary>
	public static class CurrencyUtils
	{

		/// <summary>
		/// Currency타입의 문자열 변환
		/// </summary>
		public static string CurrencyToString (Currency currency)
		{
			switch (currency)
			{
				case Currency.DIAMOND:
					// With no format arguments, string.Format returns the localized text as it is,
					// but braces in that text would throw.
					return string.Format (Localization.Get ("common_money_02"));

				case Currency.GOLD:
					return string.Format (Localization.Get ("common_money_01"));
			}

			return currency.ToString();
		}
	}
}
