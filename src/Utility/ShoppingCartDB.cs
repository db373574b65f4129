using System;
using System.Data;
using System.Data.OleDb;
using System.Web;

namespace MeltaRo.Utility
{
	/// <summary>
	/// The shopping carts, each under a cart ID.
	/// </summary>
	public class ShoppingCartDB
	{
		/// <summary>
		/// The signed-in member's ID, or else a cart ID kept in a cookie for the visitor.
		/// </summary>
		public string GetShoppingCartId()
		{
			HttpContext context = HttpContext.Current;
			if (context.User != null && context.User.Identity.Name != "")
				return context.User.Identity.Name;
			if (context.Request.Cookies["MeltaRo_CartID"] != null)
				return context.Request.Cookies["MeltaRo_CartID"].Value;
			string cartID = Guid.NewGuid().ToString();
			context.Response.Cookies["MeltaRo_CartID"].Value = cartID;
			return cartID;
		}

		/// <summary>Empties every cart.</summary>
		public void RemoveItem()
		{
			DbHelper.ExecuteNonQuery("DELETE FROM ShoppingCart");
		}

		/// <summary>Takes a product out of every cart.</summary>
		public void RemoveItem(int productID)
		{
			DbHelper.ExecuteNonQuery("DELETE FROM ShoppingCart WHERE ProductID=?", productID);
		}
	}
}
