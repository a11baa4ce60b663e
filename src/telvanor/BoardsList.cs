/*
 * Holds a three-level tree of game categories, subcategories and levels, built from text resources
 * in the application package. The constructor reads a default info resource whose header lines
 * name one category and subcategory, and records that resource's name as the subcategory file
 * without parsing any levels. Levels and CreateGame load levels lazily through LoadDefault when a
 * subcategory is empty or a level is missing. LoadDefault feeds each parsed level to AddLevel,
 * which chains it to the previous one. Menus read the tree back as MenuItemT lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using System.Windows.Markup;
using System.Windows.Resources;
using A;
using System.Text;
using System.IO;

namespace telvanor
{
    /// <summary>
    /// One node of the tree: category and subcategory nodes keep their children in glist, while
    /// level nodes carry their CGameSet in set and are created with a null glist.
    /// </summary>
    public sealed class GSTreeItem
    {
        public string name;
        public string icon;
        public CGameSet set;
        public List<GSTreeItem> glist;
        /// <summary>
        /// Resource name that LoadDefault reads to fill a subcategory's levels; empty for nodes not
        /// registered through AddSubCategory2.
        /// </summary>
        public string file;
        public GSTreeItem(string n)
        {
            name = n;
            icon = "";
            glist = new List<GSTreeItem>();
            file = "";
        }

        /// <summary>
        /// Takes the icon from the set when one is given and keeps the passed list as is, so glist
        /// may be null.
        /// </summary>
        public GSTreeItem(string n, CGameSet s, List<GSTreeItem> l)
        {
            name = n;
            if (s != null) {
                icon = s.icon;
            }
            else {
                icon = "";
            }
            glist = l;
            set = s;
            file = "";
        }

        public override string ToString()
        {
            var ret = new StringBuilder();
            // The second format argument is a flag telling whether the node has no level data.
            ret.AppendFormat(AppFormatString._145, name, set == null);
            return ret.ToString();
        }
    }

    public sealed class BoardsList
    {
        /// <summary>
        /// Top-level category nodes in insertion order; lookups scan it and return the first name
        /// match.
        /// </summary>
        List<GSTreeItem> glist;


        public BoardsList()
        {
            glist = new List<GSTreeItem>();
            LoadInfo(AppResources.default_definfo_file);
            LoadAddons();
        }

        #region Делаем возможной обработку

        /// <summary>
        /// Category and subcategory items are built with 0 and no set, while Levels passes 1 and
        /// the level's set.
        /// </summary>
        public List<MenuItemT> Categories()
        {
            List<MenuItemT> ret = new List<MenuItemT>();
            foreach (var item in glist) {
                ret.Add(new MenuItemT(item.name, 0, null, item.icon));
            }
            return ret;
        }

        public List<MenuItemT> SubCategories(string cat)
        {
            List<MenuItemT> ret = new List<MenuItemT>();
            var category = GetCategory(cat);
            if (category != null) {
                foreach (var subcat in category.glist) {
                    ret.Add(new MenuItemT(subcat.name, 0, null, subcat.icon));
                }
            }
            return ret;
        }

        public List<MenuItemT> Levels(string cat, string subcat)
        {
            List<MenuItemT> ret = new List<MenuItemT>();
            var subCategory = GetSubCategory(cat, subcat);
            if (subCategory != null) {
                // An empty or missing level list means the subcategory's file has not been parsed
                // yet, so it is loaded and the node looked up again before its levels are read.
                if (subCategory.glist == null ||
                    (subCategory.glist != null && subCategory.glist.Count == 0)) {
                    LoadDefault(subCategory.file);
                    subCategory = GetSubCategory(cat, subcat);
                }
                for (int i = 0; i < subCategory.glist.Count; i++)
                    ret.Add(new MenuItemT(subCategory.glist[i].name, 1, subCategory.glist[i].set,
                        subCategory.glist[i].set == null ? "" : subCategory.glist[i].set.icon));
            }
            return ret;
        }

        #endregion

        #region Методы по добавлению и редактированию категорий/подкатегорий

        /// <summary>
        /// Returns the existing node when the name is already present, leaving its icon untouched;
        /// otherwise appends a new empty category with the given icon.
        /// </summary>
        public GSTreeItem AddCategory(string category, string icon)
        {
            var item = GetCategory(category);
            if (item == null) {
                item = new GSTreeItem(category);
                item.icon = icon;
                this.glist.Add(item);
            }
            return item;
        }

        /// <summary>
        /// Creates the parent category on demand, giving it the subcategory's icon if it is new; an
        /// existing subcategory is returned unchanged.
        /// </summary>
        public GSTreeItem AddSubCategory(string category, string scat, string icon)
        {
            var item = GetSubCategory(category, scat);
            if (item == null) {
                var cat = AddCategory(category, icon);
                item = new GSTreeItem(scat);
                item.icon = icon;
                cat.glist.Add(item);
            }
            return item;
        }

        /// <summary>
        /// Same as AddSubCategory but also stores the resource file name for lazy loading; an
        /// existing subcategory keeps its old file.
        /// </summary>
        public GSTreeItem AddSubCategory2(string category, string scat, string icon, string file)
        {
            var item = GetSubCategory(category, scat);
            if (item == null) {
                var cat = AddCategory(category, icon);
                item = new GSTreeItem(scat);
                item.icon = icon;
                item.file = file;
                cat.glist.Add(item);
            }
            return item;
        }

        /// <summary>
        /// Ignores a level whose name already exists in the subcategory. Otherwise the previous
        /// last level's set gets next set to this level's name, so levels form a chain in file
        /// order: adding A then B leaves A.next equal to B.
        /// </summary>
        public void AddLevel(string cat, string scat, CGameSet level)
        {
            var item = GetLevel(cat, scat, level.GetName());
            if (item == null) {
                var scategory = AddSubCategory(cat, scat, level.icon);
                var count = scategory.glist.Count;
                if (count > 0) {
                    scategory.glist[count - 1].set.next = level.GetName();
                }
                scategory.glist.Add(new GSTreeItem(level.GetName(), level, null));
            }
        }

        /// <summary>
        /// Compares names with ordinal string equality and returns null when nothing matches.
        /// </summary>
        public GSTreeItem GetCategory(string gname)
        {
            GSTreeItem Result = null;
            var item = from c in glist.Cast<GSTreeItem>()
                       where c.name == gname
                       select c;
            if (item.Count() > 0) {
                var category = item.ElementAt(0);
                if (category != null) {
                    Result = category;
                }
            }
            return Result;
        }

        public GSTreeItem GetSubCategory(string cat, string subcat)
        {
            GSTreeItem ret = null;
            var category = GetCategory(cat);
            if (category != null) {
                var item = from c in category.glist.Cast<GSTreeItem>()
                           where c.name == subcat
                           select c;
                if (item.Count() > 0) {
                    var subCategory = item.ElementAt(0);
                    if (subCategory != null) {
                        ret = subCategory;
                    }
                }
            }
            return ret;
        }

        public GSTreeItem GetLevel(string cat, string scat, string level)
        {
            GSTreeItem ret = null;
            var subCategory = GetSubCategory(cat, scat);
            if (subCategory != null) {
                var item = from c in subCategory.glist.Cast<GSTreeItem>()
                           where c.name == level
                           select c;
                if (item.Count() > 0) {
                    var lv = item.ElementAt(0);
                    if (lv != null) {
                        ret = lv;
                    }
                }
            }
            return ret;
        }

        #endregion

        /// <summary>
        /// Scans the info resource only up to the first level marker (the AppResources._33 tag),
        /// picking up the icon, category and subcategory header values; a later line of the same
        /// kind overwrites an earlier one. Returns 0 in every path.
        /// </summary>
        public int LoadInfo(string defname)
        {
            int res = 0;
            var def = new StringBuilder();
            // Formats defname into AppResources._67_format and prefixes the component path to get
            // a relative resource URI; LoadDefault builds the same path, so both read the same
            // resource.
            def.AppendFormat("/c15;component/t/" + AppResources._67_format, defname);
            var info = Application.GetResourceStream(new Uri(def.ToString(), UriKind.Relative));
            if (info == null)
                return res;
            var reader = new StreamReader(info.Stream);

            var line = "";
            var category = "";
            var subcat = "";
            var subCatIcon = "";
            do {
                line = reader.ReadLine();
                if (line == null)
                    break;
                var val = line.TagValue(AppResources.sliceChar, AppResources.splitParam1, AppResources.splitParam2);
                // A line whose slice tag yields a single character is skipped here; LoadDefault
                // uses such lines to decide whether levels start open.
                if (val.Length == 1)
                    continue;
                val = line.TagValue(AppResources.catChar, AppResources.splitParam1, AppResources.splitParam2);
                if (val.Length <= 1) {
                    val = line.TagValue(AppResources._22, AppResources.splitParam1, AppResources.splitParam2);
                    if (val.Length > 1) {
                        subCatIcon = val;
                    }
                    else {
                        val = line.TagValue(AppResources._25, AppResources.splitParam1, AppResources.splitParam2);
                        if (val.Length > 1) {
                            category = val;
                        }
                        else {
                            val = line.TagValue(AppResources._31, AppResources.splitParam1, AppResources.splitParam2);
                            if (val.Length > 1) {
                                subcat = val;
                            }
                            else {
                                val = line.TagValue(AppResources._33, AppResources.splitParam1, AppResources.splitParam2);
                                if (val.Length > 1)
                                    break;
                            }
                        }
                    }
                }
            } while (line != null);
            // Nothing is registered unless both a category and a subcategory were found before the
            // first level.
            if (category.Length > 0 && subcat.Length > 0)
                AddSubCategory2(category, subcat, subCatIcon, defname);
            reader.Close();
            info.Stream.Close();
            return res;
        }

        /// <summary>
        /// Parses every level block in the resource and returns how many levels were added, or 0
        /// when the resource is missing or shorter than ten characters. Each level-marker line
        /// closes the pending set and may start a new one, so a set is complete only once the next
        /// marker or the end of text is reached.
        /// </summary>
        public int LoadDefault(string defname)
        {
            int counter = 0;
            int categoryEmpty = 0;
            var def = new StringBuilder();
            def.AppendFormat("/c15;component/t/" + AppResources._67_format, defname);
            var info = Application.GetResourceStream(new Uri(def.ToString(), UriKind.Relative));
            if (info == null)
                return counter;
            var reader = new StreamReader(info.Stream);
            string _text = reader.ReadToEnd();
            reader.Close();
            info.Stream.Close();
            if (_text.Length < 10) {
                return counter;
            }
            var treader = new StringReader(_text);

            CGameSet _set = null;
            string Str;
            string Category;
            string SubCategory;
            string GameType;
            string subCatIcon;
            string game;

            Category = "";
            SubCategory = "";
            GameType = "";
            subCatIcon = "";
            game = "";
            do {
                Str = treader.ReadLine();
                if (Str != null && Str.Length > 0) {
                    game = Str.TagValue(AppResources.sliceChar, AppResources.splitParam1, AppResources.splitParam2);
                    // A single-character slice value sets the open flag for the levels that
                    // follow: the AppResources._115 value clears it, any other value sets it.
                    if (game.Length == 1) {
                        if (game == AppResources._115) {
                            categoryEmpty = 0;
                        } else {
                            categoryEmpty = 1;
                        }
                        continue;
                    }


                    // Game-type and icon lines only update state and are not passed to the pending
                    // set.
                    game = Str.TagValue(AppResources.catChar, AppResources.splitParam1, AppResources.splitParam2);
                    if (game.Length > 1) {
                        GameType = game;
                        continue;
                    }
                    game = Str.TagValue(AppResources._22, AppResources.splitParam1, AppResources.splitParam2);
                    if (game.Length > 1) {
                        subCatIcon = game;
                        continue;
                    }
                    game = Str.TagValue(AppResources._33, AppResources.splitParam1, AppResources.splitParam2);
                    if (game.Length > 1) {
                        // add to list
                        while (true) {
                            if (_set == null) {
                                if (GameType == AppResources._100) {
                                    _set = new sliderSet();
                                    _set.SetName(Str);
                                }
                                break;
                            }
                            if (!(_set.Validate() > 0))
                                break;
                            // Category and subcategory are read when the set is closed, so a
                            // category line placed between a level's body and the next marker
                            // already applies to that level.
                            _set.SetCategory(Category);
                            _set.SetSubcategory(SubCategory);
                            // counter starts at 0 on each call, so levels are numbered from 0
                            // within each loaded resource.
                            _set.SetNum(counter);
                            _set.icon = subCatIcon;
                            if (categoryEmpty == 1)
                                _set.SetOpen(1);
                            AddLevel(Category, SubCategory, _set);
                            counter++;
                            _set = null;
                        }
                    }
                    game = Str.TagValue(AppResources._25, AppResources.splitParam1, AppResources.splitParam2);
                    if (game.Length > 1) {
                        Category = game;
                    }
                    game = Str.TagValue(AppResources._31, AppResources.splitParam1, AppResources.splitParam2);
                    if (game.Length > 1) {
                        SubCategory = game;
                    }
                    // Every line that reaches here, including the marker that just started the set
                    // and any category or subcategory lines, is passed to the set for its own
                    // parsing.
                    if (_set != null) {
                        _set.ProcessString(Str);
                    }
                }
            } while (Str != null);
            // The last level has no following marker, so it is validated and stored here.
            if (_set != null) {
                if (_set.Validate() > 0) {
                    _set.SetCategory(Category);
                    _set.SetSubcategory(SubCategory);
                    _set.SetNum(counter);
                    _set.icon = subCatIcon;
                    if (categoryEmpty == 1)
                        _set.SetOpen(1);
                    AddLevel(Category, SubCategory, _set);
                    counter++;
                }
            }
            treader.Close();
            return counter;
        }

        /// <summary>
        /// An empty name or the RANDOM value takes the category's first subcategory, loading its
        /// file if it has no levels, and returns its first level. Otherwise the named level is
        /// looked up, and on a miss the subcategory file is loaded and the lookup retried. Only
        /// sets whose game type equals AppResources._100 produce a slider; every other case returns
        /// null.
        /// </summary>
        public IGameBase CreateGame(string category, string subcat, string name)
        {
            
            GSTreeItem gsub = null;
            if (name == null || name.Length == 0 || name == AppResources.RANDOM) {
                var gcat = GetCategory(category);
                if (gcat != null && gcat.glist != null) {
                    gcat = gcat.glist[0];       // subCategory
                    if (gcat != null && gcat.glist != null) {
                        if (gcat.glist.Count == 0)
                            LoadDefault(gcat.file);
                        gsub = gcat.glist[0];
                    }
                }
            }
            else {
                gsub = GetLevel(category, subcat, name);
                if(gsub == null) {
                    var gcat = GetSubCategory(category, subcat);
                    if (gcat != null) {
                        LoadDefault(gcat.file);
                        gsub = GetLevel(category, subcat, name);
                    }
                }
            }
            if (gsub != null && gsub.set != null) {
                if (gsub.set.GetGame() == AppResources._100)
                    return new slider(gsub.set);
            }
            return null;
        }

        public void LoadAddons()
        {
        }
    }
}
