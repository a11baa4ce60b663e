/*
 * Caches image sources by string key in a list that is kept sorted by key, so lookups can use
 * binary search. Item returns the cached source, or on a miss loads a BitmapImage from the key as
 * a relative URI and caches it. Add inserts a source for a new key or replaces the one already
 * held for that key. A cImageItem built with def set to true carries only a key and serves as the
 * search probe.
 */
using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;


namespace mCache
{
    sealed class cImageItem: IComparable<cImageItem>
    {
        public ImageSource source;
        public String key;

        /// <summary>
        /// With def true no bitmap is created, which keeps the probe items used for searching
        /// cheap.
        /// </summary>
        public cImageItem(string name, bool def = false)
        {
            if (def)
                source = null;
            else
                source = new BitmapImage(new Uri(name, UriKind.Relative));

            key = name;
        }

        public cImageItem(string name, BitmapImage bi)
        {
            source = bi;
            key = name;
        }

        public cImageItem(string name, WriteableBitmap bi)
        {
            source = bi;
            key = name;
        }

        /// <summary>
        /// Items are ordered by key alone, and both Sort and BinarySearch depend on this same
        /// ordering.
        /// </summary>
        public int CompareTo(cImageItem other)
        {
            return key.CompareTo(other.key);
        }
    }
}
namespace mUtils
{
    public sealed class cImages
    {
        List<mCache.cImageItem> items;

        public cImages()
        {
            items = new List<mCache.cImageItem>();
        }

        public ImageSource Item(string s)
        {
            mCache.cImageItem si = new mCache.cImageItem(s, true);

            // BinarySearch is only valid while the list stays sorted, which every insertion keeps
            // by re-sorting.
            int i = items.BinarySearch(si);
            if (i >= 0)
                return items[i].source;
            
            si = new mCache.cImageItem(s);
            items.Add(si);
            // Appending and then re-sorting restores the sorted order so later searches find this
            // key.
            items.Sort();

            return si.source;
        }

        public void Add(string s, BitmapImage bi)
        {
            mCache.cImageItem si = new mCache.cImageItem(s, true);

            int i = items.BinarySearch(si);
            if (i >= 0)
            {
                // The key is unchanged, so replacing the source in place keeps the list sorted.
                items[i].source = bi;
                return;
            }

            si = new mCache.cImageItem(s, bi);
            items.Add(si);
            items.Sort();
        }

        public void Add(string s, WriteableBitmap bi)
        {
            mCache.cImageItem si = new mCache.cImageItem(s, true);

            int i = items.BinarySearch(si);
            if (i >= 0)
            {
                items[i].source = bi;
                return;
            }

            si = new mCache.cImageItem(s, bi);
            items.Add(si);
            items.Sort();
        }
    }
}
