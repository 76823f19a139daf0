/*
 * Evaluates an arithmetic string by recursive descent. Sum combines Products joined by + or -,
 * Product combines Factors joined by * or /, and a Factor is a signed Factor, a parenthesized Sum
 * or a number, which gives * and / precedence over + and -. All levels share one position passed
 * by ref, skip whitespace before looking at a character, and leave the position just past what
 * they consumed.
 */
using System;
using System.Globalization;

public static class MathUtil
{
	/// <summary>
	/// Value of an arithmetic expression: numbers, + - * / with the usual precedence, unary signs, parentheses.
	/// </summary>
	public static double Calucate(string expression)
	{
		int pos = 0;
		double value = Sum(expression, ref pos);
		Skip(expression, ref pos);
		// Text left after the top-level sum is an error: "2 3" parses 2, stops before '3' and
		// throws.
		if (pos < expression.Length)
			throw new FormatException("unexpected '" + expression[pos] + "' at " + pos + " in " + expression);
		return value;
	}

	private static void Skip(string s, ref int pos)
	{
		while (pos < s.Length && char.IsWhiteSpace(s[pos]))
			pos++;
	}

	private static double Sum(string s, ref int pos)
	{
		double value = Product(s, ref pos);
		for (Skip(s, ref pos); pos < s.Length && (s[pos] == '+' || s[pos] == '-'); Skip(s, ref pos))
		{
			char op = s[pos++];
			double right = Product(s, ref pos);
			value = op == '+' ? value + right : value - right;
		}
		return value;
	}

	private static double Product(string s, ref int pos)
	{
		double value = Factor(s, ref pos);
		for (Skip(s, ref pos); pos < s.Length && (s[pos] == '*' || s[pos] == '/'); Skip(s, ref pos))
		{
			char op = s[pos++];
			double right = Factor(s, ref pos);
			value = op == '*' ? value * right : value / right;
		}
		return value;
	}

	private static double Factor(string s, ref int pos)
	{
		Skip(s, ref pos);
		if (pos < s.Length && (s[pos] == '-' || s[pos] == '+'))
		{
			char sign = s[pos++];
			double v = Factor(s, ref pos);
			return sign == '-' ? -v : v;
		}
		if (pos < s.Length && s[pos] == '(')
		{
			pos++;
			double v = Sum(s, ref pos);
			Skip(s, ref pos);
			if (pos >= s.Length || s[pos] != ')')
				throw new FormatException("missing ')' in " + s);
			pos++;
			return v;
		}
		int start = pos;
		// Digits and dots are taken together, so "1.2.3" reaches double.Parse whole and throws
		// there.
		while (pos < s.Length && (char.IsDigit(s[pos]) || s[pos] == '.'))
			pos++;
		if (start == pos)
			throw new FormatException("number expected at " + start + " in " + s);
		return double.Parse(s.Substring(start, pos - start), CultureInfo.InvariantCulture);
	}
}
