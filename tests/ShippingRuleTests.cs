/*
 * Checks the shipping data classes against the shared Rules database: the price formula evaluator,
 * the two-level area tree, and how an area's formula is chosen. CountExpression takes the values
 * for W, P and Q and returns the result as a string. A formula is looked up on the area itself,
 * then on its top area, then on the shipping method.
 */
using System;
using MeltaRo.Utility;
using Xunit;

namespace MeltaRo.Tests
{
	[Collection("Rules")]
	public class ShippingRuleTests
	{
		private RulesFixture db;

		public ShippingRuleTests(RulesFixture db)
		{
			this.db = db;
		}

		[Fact]
		public void FormulasAreWorkedOutAsAccessDoes()
		{
			ShippingPriceDB prices = new ShippingPriceDB();
			// 10/4 gives 2.5, and 10/3 is cut to 15 significant digits.
			Assert.Equal("2.5", prices.CountExpression(0, 0, 0, "10/4"));
			Assert.Equal("3.33333333333333", prices.CountExpression(0, 0, 0, "10/3"));
			Assert.Equal("16", prices.CountExpression(2.5m, 0, 0, "10+W*2+1"));
			// Braces and brackets group like parentheses, and letters match in either case. With W
			// 2.5, P 100 and Q 3: (2.5 - 0.5) * (3 + 1) = 8, and 100 / 3 * 0.015 = 0.5, so the
			// result is 7.5.
			Assert.Equal("7.5", prices.CountExpression(2.5m, 100, 3, "{[W-0.5]*(Q+1)}-p/q*0.015"));
			// A leading minus negates the term, so -2 * 2 = -4. An empty formula gives "0".
			Assert.Equal("-4", prices.CountExpression(0, 0, 2, "-Q*(1+1)"));
			Assert.Equal("0", prices.CountExpression(1, 1, 1, ""));
			// An unclosed parenthesis, a trailing operator or an unknown name throws
			// FormatException. Dividing by a Q of 0 throws DivideByZeroException.
			Assert.Throws<FormatException>(() => prices.CountExpression(1, 1, 1, "(W+1"));
			Assert.Throws<FormatException>(() => prices.CountExpression(1, 1, 1, "W*"));
			Assert.Throws<FormatException>(() => prices.CountExpression(1, 1, 1, "C(W)"));
			Assert.Throws<DivideByZeroException>(() => prices.CountExpression(1, 1, 0, "P/Q"));
		}

		[Fact]
		public void AreasComeInTreeOrderAndGoWithTheirSubAreas()
		{
			ShippingAreaDB areas = new ShippingAreaDB();
			int north = areas.AddShippingArea("Rule-north", "N", 0, "");
			int south = areas.AddShippingArea("Rule-south", "S", 0, "");
			int city = areas.AddShippingArea("Rule-city", "", north, "");
			Assert.True(north > 0 && south > north);
			Assert.Equal(1, areas.GetSubAreaCount(north));
			Assert.Equal("Rule-north", areas.GetShippingAreaName(north));

			var tops = areas.GetTopShippingAreas();
			string order = "";
			while (tops.Read())
			{
				order += tops.GetString(1) + ";";
				// Column 3 of a sub area row holds its parent id, which the expected text compares
				// with north.
				var subs = areas.GetSubAreas(tops.GetInt32(0));
				while (subs.Read())
					order += subs.GetString(1) + "(" + subs.GetInt32(3) + ");";
				subs.Close();
			}
			tops.Close();
			Assert.Contains("Rule-north;Rule-city(" + north + ");Rule-south;", order);

			// A price row for the sub area lets the delete check cover price rows too.
			new ShippingPriceDB().UpdateShippingPrice(city, 1, "5");
			// Deleting a top area removes its sub areas and their prices. Looking up the name of a
			// missing area gives an empty string.
			areas.DeleteShippingArea(north);
			Assert.Equal("", areas.GetShippingAreaName(city));
			Assert.Equal(0, Convert.ToInt32(db.Sql("SELECT COUNT(*) FROM ShippingPrice WHERE ShippingAreaID=?", city)));
			Assert.Equal("Rule-south", areas.GetShippingAreaName(south));
		}

		[Fact]
		public void AnAreaWithoutAFormulaTakesItsTopAreasOrElseTheMethodsDefault()
		{
			int method = new ShippingDB().AddShipping("Rule-post", "10+W", "");
			ShippingAreaDB areas = new ShippingAreaDB();
			int top = areas.AddShippingArea("Rule-top", "", 0, "");
			int sub = areas.AddShippingArea("Rule-sub", "", top, "");
			ShippingPriceDB prices = new ShippingPriceDB();
			// With no price rows at all, the sub area falls back to the method's default formula.
			Assert.Equal("10+W", prices.GetShippingPriceExpression(sub, method));
			prices.UpdateShippingPrice(top, method, "8+W");
			// A formula on the top area is used by its sub area that has none.
			Assert.Equal("8+W", prices.GetShippingPriceExpression(sub, method));
			// Saving twice for the same area and method replaces the row, leaving one row with the
			// latest formula.
			prices.UpdateShippingPrice(sub, method, "6");
			prices.UpdateShippingPrice(sub, method, "7");
			Assert.Equal("7", prices.GetShippingPriceExpression(sub, method));
			Assert.Equal(1, Convert.ToInt32(db.Sql("SELECT COUNT(*) FROM ShippingPrice WHERE ShippingAreaID=?", sub)));
			// Deleting the method also removes its price rows.
			new ShippingDB().DeleteShipping(method);
			Assert.Equal(0, Convert.ToInt32(db.Sql("SELECT COUNT(*) FROM ShippingPrice WHERE ShippingID=?", method)));
		}
	}
}
