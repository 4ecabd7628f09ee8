using UnityEngine;
using System;
using System.Text;

public partial class MainMenu {

	// Groups the thousands of a count with mile_separator ("12345" -> "12,345").
	// mile_separator is read from the locale in Start; before the menu has started, the locale is asked.
	public static string formatNumber(string number)
	{
		string separator = mile_separator ?? LocaleManager.getLiteral("mile_separator");
		StringBuilder grouped = new StringBuilder();
		for(int i = 0; i < number.Length; i++) {
			// A separator goes before each digit that has a multiple of three digits after it:
			// "1234567" becomes "1,234,567". The input is taken as bare digits.
			if(i > 0 && (number.Length - i) % 3 == 0)
				grouped.Append(separator);
			grouped.Append(number[i]);
		}
		return grouped.ToString();
	}
}
