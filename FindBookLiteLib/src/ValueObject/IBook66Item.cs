namespace FindBookLiteLib.ValueObject
{
    /// <summary>
    /// Internal contract for list items. Book66Item does not implement it: its names differ
    /// (ImageURL, StorePrice).
    /// </summary>
    internal interface IBook66Item
    {
        // Summary:
        //     イメージurl
        string ImgURL { get; set; }

        // Summary:
        //     ISBN番号
        string ISBN { get; set; }

        // Summary:
        //     書籍タイトル
        string BookName { get; set; }

        // Summary:
        //     定価
        string SupplyPrice { get; set; }

        // Summary:
        //     著者名
        string Author { get; set; }

        // Summary:
        //     出版社
        string Introduction { get; set; }
    }
}
