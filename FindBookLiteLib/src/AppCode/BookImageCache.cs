/*
 * Keeps book images in one process-wide static store keyed by ISBN string, created on first
 * access. Add keeps the first image stored for a key and ignores later ones. Remove and GetImage
 * accept keys that are not stored, and GetImage then returns null.
 */
using System;
using System.Collections.Generic;
using MobileUtility;
using System.Drawing;

namespace FindBookLiteLib.AppCode
{
    public static class BookImageCache
    {
        private static CollectionProvide<string, Image> _collection;
        /// <summary>
        /// Every member goes through this getter, so the store exists before its first use; Clear
        /// empties it but keeps the same instance.
        /// </summary>
        private static CollectionProvide<string, Image> dataSource
        {
            get
            {
                if (_collection == null)
                {
                    _collection = new CollectionProvide<string, Image>();
                }

                return _collection;
            }
        }

        public static int Count
        {
            get
            {
                return dataSource.Count;
            }
        }

        public static void Add(string ISBN, Image bookImage)
        {
            // A null ISBN throws here from ToString before anything is stored, and the other
            // methods behave the same way.
            if (!dataSource.Contains(ISBN.ToString()))
            {
                dataSource.Add(ISBN, bookImage);
            }
        }

        public static void Remove(string ISBN)
        {
            if (dataSource.Contains(ISBN.ToString()))
            {
                dataSource.Remove(ISBN);
            }
        }

        public static bool Contains(string ISBN)
        {
            return dataSource.Contains(ISBN.ToString());
        }

        public static void Clear()
        {
            dataSource.Clear();
        }

        public static Image GetImage(string ISBN)
        {
            if (!dataSource.Contains(ISBN.ToString()))
            {
                return null;
            }
            return dataSource[ISBN];
        }

    }
}
