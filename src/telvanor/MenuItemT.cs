/*
 * A menu entry that shows a lock image, a title and a solved-moves line for a puzzle set, dimming
 * itself when the set is not accessible. Type 0 marks a plain entry that is never locked, always
 * accessible and shows no move count; other types read lock state and moves from the CGameSet.
 */
using mUtils;
using System;
using System.IO.IsolatedStorage;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
namespace telvanor
{
    public sealed class MenuItemT:MenuItem,IComparable
    {
        private string pText;
        private string pImg;
        private CGameSet pSet;
        public int pType;


        public MenuItemT(string n, int t, CGameSet s,string im)
        {
            pType = t;
            pText = n;
            pSet = s;
            pImg = im;
 
            // pImage reads pLocked, so the lock state decides the image once, here in the
            // constructor.
            image1.Source = pImage;
            if(s!=null) 
            {
                // A set entry shows its first description rather than the passed name.
                textBlock1.Text = s.description[0];}
            else{
                textBlock1.Text = n;
            }
            textBlock2.Text=Moves;
            if (Accessible)
            {
                Opacity = 1.0;
            }
            else
            {
                Opacity = 0.5;
            }
        }
        public bool pLocked
        {
            get
            {
                if (pType == 0) { return false; }
                if (pSet != null)
                {
                    return pSet.IsLocked;
                }
                return false;
            }
        }
        public string Moves
        {
            get
            {
                if (pType == 0) { return ""; }
                
                // Only a stored count above 0 is shown; 0 means unlocked but not yet solved.
                if (pSet.Moves > 0)
                {
                    StringBuilder sb = new StringBuilder();
                    sb.AppendFormat(AppResources.SOLVED, pSet.Moves);
                    return sb.ToString();
                }
                return "";
            }
        }
        public bool Accessible
        {
            get
            {
                if (pType == 0) { return true; }
                if (mVersion.IsTrial)
                {
                    // Same trial cutoff as CGameSet.IsLocked: numbers above 16 are shown at half
                    // opacity.
                    if (pSet.number > 16)
                    {
                        return false;
                    }
                }
                return true;
            }
        }
        public ImageSource  pImage
        {
            get
            {
                if(pLocked)
                {
                    return App.il.Item("locked.png");
                }
                
                return App.il.Item("unlocked.png");
            }
        }
        public string pName
        {
            get
            {
                return pText;
            }
        }
        public override string ToString()
        {
            if (pName != null)
            {
                return pName;
            }
            return "MenuItemT";
        }
        /// <summary>
        /// Orders by pName against a string or another item's ToString; any other object compares
        /// as equal.
        /// </summary>
        public int CompareTo(object o)
        {
            if (o is string)
            {
                return pName.CompareTo(o as string);
            }
            else if (o is MenuItemT)
            {
                return pName.CompareTo((o as MenuItemT).ToString());
            }
            return 0;
    
        }

    }

}
