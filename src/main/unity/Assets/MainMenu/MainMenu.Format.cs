using UnityEngine;
using System;
using System.Text;

public partial class MainMenu {

	// Groups the thousands of a whole number with mile_separator ("12345" -> "12,345", "-1000" -> "-1,000").
	// mile_separator is read from the locale in Start; before the menu has started, the locale is asked.
	// An empty separator leaves the digits as they are, and so is anything that is not a whole number.
	public static string formatNumber(string number)
	{
		string separator = mile_separator ?? LocaleManager.getLiteral("mile_separator");
		if(string.IsNullOrEmpty(number) || string.IsNullOrEmpty(separator))
			return number;
		string sign = string.Empty;
		string digits = number;
		if(digits[0] == '-' || digits[0] == '+') {
			sign = digits.Substring(0, 1);
			digits = digits.Substring(1);
		}
		if(digits.Length == 0)
			return number;
		foreach(char c in digits)
			if(c < '0' || c > '9')
				return number;
		StringBuilder grouped = new StringBuilder(sign);
		for(int i = 0; i < digits.Length; i++) {
			if(i > 0 && (digits.Length - i) % 3 == 0)
				grouped.Append(separator);
			grouped.Append(digits[i]);
		}
		return grouped.ToString();
	}
}
