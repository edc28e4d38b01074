/*
 * Opens a new SQLite connection on Config.SqlitConn for each statement, so tests can empty the
 * app's five tables, count rows and run raw SQL without holding a connection open between calls.
 * Book builds an in-memory BookDetail with predictable fields for tests to write.
 */
using System.Collections.Generic;
using System.Data.SQLite;
using FindBookLiteLib;
using FindBookLiteLib.ValueObject;

namespace FindBookLite.Tests
{
    /// <summary>
    /// Empties the tests' database and makes books to write into it.
    /// </summary>
    public static class TestData
    {
        public static void ClearDatabase()
        {
            Execute("Delete from tb_today66book; Delete from tb_BookDetail; Delete from tb_BookStorePrice;"
                + " Delete from tb_MyFaveBook; Delete from tb_HistoryView;");
        }

        public static long CountRows(string table)
        {
            // Count(*) comes back as a boxed integer; Convert turns it into a long whatever its
            // boxed type.
            return System.Convert.ToInt64(Execute("Select Count(*) from " + table));
        }

        public static object Execute(string sql)
        {
            using (SQLiteConnection conn = new SQLiteConnection(Config.SqlitConn))
            {
                conn.Open();
                SQLiteCommand cmd = conn.CreateCommand();
                cmd.CommandText = sql;
                // Only the first column of the first row is returned, or null when no row comes
                // back; the connection is closed when the using ends.
                return cmd.ExecuteScalar();
            }
        }

        public static BookDetail Book(string isbn, int storeCount)
        {
            BookDetail book = new BookDetail();
            book.ISBN = isbn;
            book.BookName = "Book " + isbn;
            book.Author = "Author " + isbn;
            book.Publisher = "Publisher";
            book.PublicDate = "2010/01/02";
            book.Price = "300";
            book.Introduction = "Short introduction";
            book.SupplyStoreList = new List<StorePrice>();
            // Store i costs 250 + i with 30 freight and a total of 280 + i. For storeCount 2 that
            // is Store0 250/280 and Store1 251/281, and only Store0 is marked cheap.
            for (int i = 0; i < storeCount; i++)
            {
                StorePrice store = new StorePrice();
                store.SupplyStore = "Store" + i;
                store.Price = (250 + i).ToString();
                store.FreightageCost = "30";
                store.TotalPrice = (280 + i).ToString();
                store.IsCheap = i == 0;
                book.SupplyStoreList.Add(store);
            }
            return book;
        }
    }
}
