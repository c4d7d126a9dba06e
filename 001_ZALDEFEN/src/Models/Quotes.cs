/*
 * sqlite-net row holding quote text and author, each in two variants; QuotesId is assigned on
 * insert.
 */
using SQLite;

namespace ZALDEFEN.Models
{
	public class Quotes
	{
		public Quotes ()
		{
		}

		[PrimaryKey, AutoIncrement]
		public int QuotesId {get;set;}

		public string QuotesText {get;set;}

		public string QuotesTextAr {get;set;}

		public string QuotesAuthorAr {get;set;}

		public string QuotesAuthor {get;set;}
	}
}
