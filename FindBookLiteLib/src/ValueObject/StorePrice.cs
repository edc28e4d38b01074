/*
 * A data holder for one supplier's price entry, with money amounts kept as strings plus an IsCheap
 * flag. Nothing here computes TotalPrice from Price and FreightageCost or decides IsCheap, so
 * whoever fills the object must keep them consistent.
 */
namespace FindBookLiteLib.ValueObject
{
    public class StorePrice
    {
        #region Private Variables

        private string supplyStore;
        private string price;
        private string totalPrice;
        private string freightageCost;

        private bool isCheap;

        #endregion

        public StorePrice()
        {
        }

        #region Public Properties

        public string SupplyStore
        {
            get { return this.supplyStore; }
            set { this.supplyStore = value; }
        }

        public string Price
        {
            get { return this.price; }
            set { this.price = value; }
        }

        public string TotalPrice
        {
            get { return this.totalPrice; }
            set { this.totalPrice = value; }
        }

        public string FreightageCost
        {
            get { return this.freightageCost; }
            set { this.freightageCost = value; }
        }

        public bool IsCheap
        {
            get { return this.isCheap; }
            set { this.isCheap = value; }
        }

        #endregion
    }
}
