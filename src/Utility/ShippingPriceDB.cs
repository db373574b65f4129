using System;
using System.Data;
using System.Data.OleDb;
using System.Globalization;

namespace MeltaRo.Utility
{
	/// <summary>
	/// The freight formula of each shipping method in each area. A formula uses W (weight), P (total price),
	/// Q (quantity), numbers, the brackets ( ) [ ] { } and + - * /, e.g. "10+[W-1]*5".
	/// </summary>
	public class ShippingPriceDB
	{
		private string text;
		private int position;
		private decimal weight, price, quantity;

		/// <summary>
		/// The formula's value for the given weight, price and quantity, worked out as Access does
		/// (10/4 is 2.5), shown with at most 15 significant digits. An empty formula costs 0; a formula
		/// that is not well formed throws a FormatException.
		/// </summary>
		public string CountExpression(decimal weight, decimal price, int quantity, string expression)
		{
			this.weight = weight;
			this.price = price;
			this.quantity = quantity;
			text = expression.Trim().Replace(" ", "").ToUpper();
			position = 0;
			if (text == "")
				return "0";
			decimal result = Sum();
			if (position < text.Length)
				throw Malformed();
			return result.ToString("G15", CultureInfo.InvariantCulture);
		}

		private decimal Sum()
		{
			decimal value = Product();
			while (position < text.Length && (text[position] == '+' || text[position] == '-'))
			{
				if (text[position++] == '+')
					value += Product();
				else
					value -= Product();
			}
			return value;
		}

		private decimal Product()
		{
			decimal value = Factor();
			while (position < text.Length && (text[position] == '*' || text[position] == '/'))
			{
				if (text[position++] == '*')
					value *= Factor();
				else
					value /= Factor();
			}
			return value;
		}

		private decimal Factor()
		{
			if (position >= text.Length)
				throw Malformed();
			char c = text[position++];
			switch (c)
			{
				case '-': return -Factor();
				case '+': return Factor();
				case 'W': return weight;
				case 'P': return price;
				case 'Q': return quantity;
				case '(':
				case '[':
				case '{':
					decimal value = Sum();
					if (position >= text.Length || ")]}".IndexOf(text[position]) < 0)
						throw Malformed();
					position++;
					return value;
			}
			int start = position - 1;
			while (position < text.Length && (char.IsDigit(text[position]) || text[position] == '.'))
				position++;
			decimal number;
			if (!decimal.TryParse(text.Substring(start, position - start), NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out number))
				throw Malformed();
			return number;
		}

		private FormatException Malformed()
		{
			return new FormatException("The formula \"" + text + "\" is not well formed");
		}

		/// <summary>
		/// The formula set for the method in the area; where the area has none, its top-level area's;
		/// where that has none either, the method's default formula.
		/// </summary>
		public string GetShippingPriceExpression(int areaID, int shippingID)
		{
			string expression = Expression(areaID, shippingID);
			if (expression == "")
			{
				int parentID = DbHelper.ExecuteInt("SELECT ParentID FROM ShippingArea WHERE ShippingAreaID=?", areaID);
				if (parentID > 0)
					expression = Expression(parentID, shippingID);
			}
			if (expression == "")
				expression = new ShippingDB().GetShippingDetails(shippingID).Price;
			return expression;
		}

		private string Expression(int areaID, int shippingID)
		{
			object expression = DbHelper.ExecuteScalar("SELECT Expression FROM ShippingPrice WHERE ShippingAreaID=? AND ShippingID=?", areaID, shippingID);
			return expression == null || expression == DBNull.Value ? "" : expression.ToString().Trim();
		}

		/// <summary>Sets the method's formula in the area; an empty one lets the fallback above apply again.</summary>
		public void UpdateShippingPrice(int areaID, int shippingID, string expression)
		{
			if (DbHelper.ExecuteNonQuery("UPDATE ShippingPrice SET Expression=? WHERE ShippingAreaID=? AND ShippingID=?", expression, areaID, shippingID) == 0)
				DbHelper.ExecuteNonQuery("INSERT INTO ShippingPrice (ShippingAreaID, ShippingID, Expression) VALUES (?,?,?)", areaID, shippingID, expression);
		}
	}
}
