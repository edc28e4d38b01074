/*
 * Holds a key with up to three values and two flags as a plain data object.
 */
namespace FindBookLiteLib.ValueObject
{
    /// <summary>
    /// Each setter only assigns its backing field, so this class raises no change notification of
    /// its own; ItemValue3 is typed object and can hold any value.
    /// </summary>
    public class KeyValueItem :FindBookLiteLib.AppCode.NotifyItemBase
    {
        public KeyValueItem()
        {
           
        }

        private bool _isDefault;
        public bool IsDefault
        {
            get { return _isDefault; }
            set { _isDefault = value; }
        }

        private bool _readOnly;
        public bool ReadOnly
        {
            get { return _readOnly; }
            set { _readOnly = value; }
        }

        private string _itemKey;
        public string ItemKey
        {
            get { return _itemKey; }
            set { _itemKey = value; }
        }
        
        private string _itemValue;
        public string ItemValue
        {
            get { return _itemValue; }
            set { _itemValue = value; }
        }

        private string _ItemValue2;
        public string ItemValue2
        {
            get { return _ItemValue2; }
            set { _ItemValue2 = value; }
        }

        private object _ItemValue3;
        public object ItemValue3
        {
            get { return _ItemValue3; }
            set { _ItemValue3 = value; }
        }
    }
}
