/*
 * Drives a bookshelf screen in WPF with up to four category tabs across the top and two shelves of
 * five book slots each, paged through a list of book lists. Assigning m_TeachingInfo is the main
 * refresh path. It records the category in shared Common.global state, refreshes the tab captions
 * and picks a shelf background and tab colors from the number of categories and the selected ID.
 * It then hides all ten slots, fills the slots for the current page and downloads missing cover
 * images into a bookimg folder under the working directory. Tab clicks and the previous and next
 * arrows re-enter that same sequence, and clicking a slot raises showBook with that slot's book
 * ID. Every size and margin is scaled from a 1920 by 1040 reference onto the screen work area by a
 * family of static placement helpers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Net;
using System.IO;
using UCBook;

namespace UCCourse
{
    /// <summary>
    /// Signature of the showBook event; the string passed is the ID stored for the clicked book
    /// slot.
    /// </summary>
    public delegate void ShowBooKDetail(string value);
    /// <summary>
    /// UCCourse.xaml 的交互逻辑
    /// </summary>
    public partial class UCCourse : UserControl
    {
        /// <summary>
        /// Raised from ucbook_MouseDown with the ID that setTeachingBookResourceAndVisible recorded
        /// for the clicked slot.
        /// </summary>
        public event ShowBooKDetail showBook;
        /// <summary>
        /// Screen work area, captured once when the type is initialized. Every placement call in
        /// this class passes these values as w and h, so the layout does not follow later changes
        /// to the work area.
        /// </summary>
        private static double width = SystemParameters.WorkArea.Width;
        private static double height = SystemParameters.WorkArea.Height;
        /// <summary>
        /// Working directory, captured at type initialization. Covers are checked and downloaded
        /// under its bookimg subfolder, while getImageSourceByString reads
        /// Environment.CurrentDirectory again on each call.
        /// </summary>
        private static string basePath = Environment.CurrentDirectory;
        /// <summary>
        /// Reference size that the helpers' pixel constants were laid out against: each helper
        /// multiplies a constant by w / width_d or h / height_d. On a 1280-wide work area, a
        /// 168-wide book becomes 168 * 1280 / 1920 = 112.
        /// </summary>
        private static double width_d = 1920;
        private static double height_d = 1040;
        /// <summary>
        /// IDs of the books currently shown in slots 1 to 10, written by
        /// setTeachingBookResourceAndVisible and read by ucbook_MouseDown. They are static, so
        /// every instance of this control shares them. A slot left empty on the current page keeps
        /// the ID from the last page that filled it.
        /// </summary>
        private static string bookid1;
        private static string bookid2;
        private static string bookid3;
        private static string bookid4;
        private static string bookid5;
        private static string bookid6;
        private static string bookid7;
        private static string bookid8;
        private static string bookid9;
        private static string bookid10;
        public string bookid = string.Empty;
        /// <summary>
        /// Current 1-based page into m_teachinginfo.Lib_Arr, which holds one book list per page.
        /// </summary>
        private int nowpage;
        /// <summary>
        /// Setting the page also writes it to Common.global.G_PageNum, so a newly constructed
        /// control resumes there. It updates the page label and swaps the previous arrow to the 左不
        /// image on page 1 and the 左 image otherwise. Because it touches controls, it can only be
        /// set after InitializeComponent.
        /// </summary>
        public int NowPage { get => nowpage; set { nowpage = value; Common.global.G_PageNum = nowpage; lb_page.Content = nowpage.ToString(); if (nowpage == 1) { pre_page.Source = getImageSourceByString("img/左不.png"); } else { pre_page.Source = getImageSourceByString("img/左.png"); } } }
        /// <summary>
        /// Page count, taken from Lib_Arr.Count in the m_TeachingInfo setter;
        /// setTeachingBookResourceAndVisible compares nowpage with it to choose the next arrow
        /// image.
        /// </summary>
        private int allpage = 0;

        private string m_licatetype;
        public string LicateType
        {
            get { return m_licatetype; }
            set
            {
                this.m_licatetype = value;
            }
        }

        private int m_type;
        /// <summary>
        /// Setting the type re-runs the full layout, then shows the 教案log image only when the value
        /// is 1 and hides it for any other value.
        /// </summary>
        public int m_Type
        {
            get { return m_type; }
            set
            {
                this.m_type = value;
                setBookPosition();
                setlog(m_type);
            }
        }

        private Common.licateall m_teachinginfo;
        public Common.licateall m_TeachingInfo
        {
            get { return m_teachinginfo; }
            set
            {
                this.m_teachinginfo = value;
                // Published before the null check, so assigning null also clears the global copy,
                // while the shelf keeps whatever it was showing.
                Common.global.G_Teachinfo = m_teachinginfo;
                if (m_teachinginfo != null && m_teachinginfo.Lib_Arr != null)
                {
                    allpage = m_teachinginfo.Lib_Arr.Count;
                    // Tab captions are refreshed before setShelfImageSource, which decides which tabs
                    // are visible and highlighted.
                    setLicateNames(Common.global.G_Licateall);
                    setShelfImageSource(Common.global.G_TabType.ToString());
                    // All ten slots are hidden first because the fill step only shows slots it has
                    // books for; without this, slots left over from a fuller earlier page would
                    // stay visible.
                    setTeachingBookDefault();
                    // Filling is skipped when the current page lies beyond the page count.
                    // Examples are NowPage 3 restored from G_PageNum against a category with two
                    // pages, or an empty Lib_Arr on page 1; the slots then stay hidden. Filling
                    // runs before the download, so a cover not yet on disk shows the placeholder
                    // until the page is displayed again.
                    if (m_teachinginfo.Lib_Arr.Count >= NowPage)
                    {
                        // Lib_Arr is indexed from zero, so page n shows Lib_Arr[n - 1].
                        setTeachingBookResourceAndVisible(this.m_teachinginfo.Lib_Arr[NowPage - 1]);
                        saveImgToLocal(Common.global.G_DataALL.Oss_Url, this.m_teachinginfo.Lib_Arr[NowPage - 1]);
                    }
                    lb_page.Content = NowPage;
                }
            }
        }

        /// <summary>
        /// Outside the designer, this places the books, arrows, page badge and page label, then
        /// restores the page from Common.global.G_PageNum, with values of 1 or less starting at
        /// page 1. The page is set last, and the NowPage setter replaces the previous-arrow image
        /// chosen above when the page is 1.
        /// </summary>
        public UCCourse()
        {
            InitializeComponent();
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                setBookPosition();
                pre_page.Source = getImageSourceByString("img/左.png");
                PrePageimgSet(width, height, 35, 199, pre_page);
                next_page.Source = getImageSourceByString("img/右.png");
                NextPageimgSet(width, height, 50, 199, next_page);
                page.Source = getImageSourceByString("img/页数选中.png");
                PageNumimgSet(width, height, 43, 190, page);
                LablePageNumimgSet(width, height, 43, 191, lb_page);
                if (Common.global.G_PageNum > 1)
                {
                    NowPage = Common.global.G_PageNum;
                }
                else
                {
                    NowPage = 1;
                }
            }
        }

        /// <summary>
        /// Shows and sizes the log image when type is 1 and hides it otherwise; Hidden rather than
        /// Collapsed keeps its space in the layout.
        /// </summary>
        private void setlog(int type)
        {
            if (type == 1)
            {
                log.Visibility = Visibility.Visible;
                this.log.Source = getImageSourceByString("img/教案log.png");
                BookLogSet(width, height, 83.2, 16, log);
            }
            else
            {
                log.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// 设置书籍在图片上的位置
        /// </summary>
        private void setBookPosition()
        {
            // The tab labels sit at 6, 22, 37 and 53 out of 128 of the free width. For lb_book1 on
            // a 1920 by 1040 area, that is 6 * (1920 - 131) / 128 ≈ 83.9 from the left and 2 *
            // (1040 - 48) / 256 = 7.75 from the top.
            bookLableSet(width, height, 6, 2, lb_book1);
            bookLableSet(width, height, 22, 2, lb_book2);
            bookLableSet(width, height, 37, 2, lb_book3);
            bookLableSet(width, height, 53, 2, lb_book4);
            //第一层书
            FirstbookimgSet(width, height, 9.3, 32, ucbook1);
            NextbookimgSet(width, height, 15.9, 32, ucbook1, ucbook2);
            NextbookimgSet(width, height, 15.9, 32, ucbook2, ucbook3);
            NextbookimgSet(width, height, 15.9, 32, ucbook3, ucbook4);
            NextbookimgSet(width, height, 15.9, 32, ucbook4, ucbook5);
            //第二层书       
            FirstbookimgSet(width, height, 9.3, 133, ucbook6);
            NextbookimgSet(width, height, 15.9, 32, ucbook6, ucbook7);
            NextbookimgSet(width, height, 15.9, 32, ucbook7, ucbook8);
            NextbookimgSet(width, height, 15.9, 32, ucbook8, ucbook9);
            NextbookimgSet(width, height, 15.9, 32, ucbook9, ucbook10);
            // Labels must be placed after the books because each one reads its book's final Margin
            // and Height. Row one uses a 7.5 vertical gap and row two uses 6.8. For ucbook2 at
            // 1040 high, the label top is the book's top plus 226 plus 7.5 * (1040 - 226) / 256 ≈
            // 23.8.
            bookimgnamelableSet(width, height, 0.8, 7.5, ucbook1, img_lb1);
            bookimgnamelableSet(width, height, 0.8, 7.5, ucbook2, img_lb2);
            bookimgnamelableSet(width, height, 0.8, 7.5, ucbook3, img_lb3);
            bookimgnamelableSet(width, height, 0.8, 7.5, ucbook4, img_lb4);
            bookimgnamelableSet(width, height, 0.8, 7.5, ucbook5, img_lb5);
            bookimgnamelableSet(width, height, 0.8, 6.8, ucbook6, img_lb6);
            bookimgnamelableSet(width, height, 0.8, 6.8, ucbook7, img_lb7);
            bookimgnamelableSet(width, height, 1, 6.8, ucbook8, img_lb8);
            bookimgnamelableSet(width, height, 1.2, 6.8, ucbook9, img_lb9);
            bookimgnamelableSet(width, height, 1.2, 6.8, ucbook10, img_lb10);
        }

        /// <summary>
        /// Tab click: records this tab's category ID as G_TabType, which the m_TeachingInfo setter
        /// turns into the shelf highlight. It resets to page 1 before assigning the category so the
        /// setter fills the first page, then re-runs the layout. The arrow images set first are
        /// overwritten by the refresh: the NowPage setter resets the previous arrow and filling a
        /// page resets the next arrow. The four tab handlers differ only in the index into
        /// G_Licateall.
        /// </summary>
        private void lb_book1_MouseDown(object sender, MouseButtonEventArgs e)
        {
            pre_page.Source = getImageSourceByString("img/左不.png");
            next_page.Source = getImageSourceByString("img/右不.png");
            Common.global.G_TabType = Common.global.G_Licateall[0].ID;
            NowPage = 1;
            m_TeachingInfo = Common.global.G_Licateall[0];
            setBookPosition();
        }

        private void lb_book2_MouseDown(object sender, MouseButtonEventArgs e)
        {
            pre_page.Source = getImageSourceByString("img/左不.png");
            next_page.Source = getImageSourceByString("img/右不.png");
            Common.global.G_TabType = Common.global.G_Licateall[1].ID;
            NowPage = 1;
            m_TeachingInfo = Common.global.G_Licateall[1];
            setBookPosition();
        }

        private void lb_book3_MouseDown(object sender, MouseButtonEventArgs e)
        {
            pre_page.Source = getImageSourceByString("img/左不.png");
            next_page.Source = getImageSourceByString("img/右不.png");
            Common.global.G_TabType = Common.global.G_Licateall[2].ID;
            NowPage = 1;
            m_TeachingInfo = Common.global.G_Licateall[2];
            setBookPosition();
        }

        private void lb_book4_MouseDown(object sender, MouseButtonEventArgs e)
        {
            pre_page.Source = getImageSourceByString("img/左不.png");
            next_page.Source = getImageSourceByString("img/右不.png");
            Common.global.G_TabType = Common.global.G_Licateall[3].ID;
            NowPage = 1;
            m_TeachingInfo = Common.global.G_Licateall[3];
            setBookPosition();
        }

        /// <summary>
        /// 标签位置
        /// </summary>
        /// <param name="w"></param>
        /// <param name="h"></param>
        /// <param name="px"></param>
        /// <param name="py"></param>
        /// <param name="lb"></param>
        public static void bookLableSet(double w, double h, double px, double py, Label lb)
        {
            // All placement helpers share this scheme. The size is the design size scaled by w /
            // width_d and h / height_d. px and py then place the control within the space left
            // over, on a 0 to 128 scale across and 0 to 256 down, so px 128 is flush right and py
            // 256 is flush bottom. Font size scales with width only.
            lb.Width = 131 * w / width_d;
            lb.Height = 48 * h / height_d;
            lb.FontSize = 30 * w / width_d;
            Thickness margin = new Thickness();
            margin.Left = (px * (w - lb.Width)) / 128;
            margin.Top = (py * (h - lb.Height)) / 256;
            lb.Margin = margin;
        }

        /// <summary>
        /// 第一层书的位置
        /// </summary>
        /// <param name="w"></param>
        /// <param name="h"></param>
        /// <param name="px"></param>
        /// <param name="py"></param>
        /// <param name="img"></param>
        public static void FirstbookimgSet(double w, double h, double px, double py, Image img)
        {
            // Same scheme as bookLableSet with a 168 by 226 book size; the UserControl1 overload
            // below uses 223 for the height.
            img.Width = 168 * w / width_d;
            img.Height = 226 * h / height_d;
            Thickness margin = new Thickness();
            margin.Left = (px * (w - img.Width)) / 128;
            margin.Top = (py * (h - img.Height)) / 256;
            img.Margin = margin;
        }

        /// <summary>
        /// 第一层书的位置
        /// </summary>
        /// <param name="w"></param>
        /// <param name="h"></param>
        /// <param name="px"></param>
        /// <param name="py"></param>
        /// <param name="img"></param>
        public static void FirstbookimgSet(double w, double h, double px, double py, UserControl1 img)
        {
            // Chosen instead of the Image overload when a UserControl1 is passed; only the 223
            // height differs.
            img.Width = 168 * w / width_d;
            img.Height = 223 * h / height_d;
            Thickness margin = new Thickness();
            margin.Left = (px * (w - img.Width)) / 128;
            margin.Top = (py * (h - img.Height)) / 256;
            img.Margin = margin;
        }

        /// <summary>
        /// 第一层书的背景图片位置
        /// </summary>
        /// <param name="w"></param>
        /// <param name="h"></param>
        /// <param name="px"></param>
        /// <param name="py"></param>
        /// <param name="img"></param>
        public static void FirstbookimgBackSet(double w, double h, double px, double py, Image img)
        {
            // A slightly larger 174 by 234 frame that uses the same placement scheme.
            img.Width = 174 * w / width_d;
            img.Height = 234 * h / height_d;
            Thickness margin = new Thickness();
            margin.Left = (px * (w - img.Width)) / 128;
            margin.Top = (py * (h - img.Height)) / 256;
            img.Margin = margin;
        }

        /// <summary>
        /// 书名标签的位置
        /// </summary>
        /// <param name="w"></param>
        /// <param name="h"></param>
        /// <param name="px"></param>
        /// <param name="py"></param>
        /// <param name="img"></param>
        /// <param name="lb">文字标签</param>
        public static void bookimgnamelableSet(double w, double h, double px, double py, UserControl1 img, Label lb)
        {
            // Unlike the other helpers, this one places the label relative to its book. px and py
            // measure from the book's left edge and bottom edge, and the free space is computed
            // from the book's size, not the label's. The book's Margin, Width and Height must
            // therefore already be final.
            lb.Width = 142 * w / width_d;
            lb.Height = 44 * h / height_d;
            Thickness margin = new Thickness();
            margin.Left = (img.Margin.Left + (px * (w - img.Width)) / 128);
            margin.Top = (img.Margin.Top + img.Height + (py * (h - img.Height)) / 256);
            lb.FontSize = 22 * w / width_d;
            lb.Margin = margin;
        }

        /// <summary>
        /// 书架整体标志图片set
        /// </summary>
        /// <param name="w"></param>
        /// <param name="h"></param>
        /// <param name="px"></param>
        /// <param name="py"></param>
        /// <param name="img"></param>
        public static void BookLogSet(double w, double h, double px, double py, Image img)
        {
            // Sized 122 by 104 at the reference; setlog places it at 83.2 / 128 across and 16 /
            // 256 down.
            img.Width = 122 * w / width_d;
            img.Height = 104 * h / height_d;
            Thickness margin = new Thickness();
            margin.Left = (px * (w - img.Width)) / 128;
            margin.Top = (py * (h - img.Height)) / 256;
            img.Margin = margin;
        }
        /// <summary>
        /// 书的位置
        /// </summary>
        /// <param name="w">相对宽(w_d=容器的宽)</param>
        /// <param name="h">相对高(h_d=容器的高)</param>
        /// <param name="px">距离第一个距离(相对于width_d)</param>
        /// <param name="py">距上一个距离(相对于height_d)</param>
        /// <param name="img_before">前一个图片位置</param>
        /// <param name="img">设置的书架图片</param>
        public static void NextbookimgSet(double w, double h, double px, double py, UserControl img_before, UserControl img)
        {
            // Adds only a horizontal offset to the previous control's left edge and copies its
            // top, so a row stays aligned and py is not used. The previous control must already be
            // placed, or the chain starts from its old margin.
            img.Width = 168 * w / width_d;
            img.Height = 226 * h / height_d;
            Thickness margin = new Thickness();
            margin.Left = img_before.Margin.Left + (px * (w - img.Width)) / 128;
            margin.Top = img_before.Margin.Top;
            img.Margin = margin;
        }

        /// <summary>
        /// 上一页按钮的Set
        /// </summary>
        /// <param name="w">整个容器控件的宽</param>
        /// <param name="h">整个容器控件的高</param>
        /// <param name="px">上一页的相对key.width=128</param>
        /// <param name="py">上一页的相对key.height=256</param>
        /// <param name="img">控件</param>
        public static void PrePageimgSet(double w, double h, double px, double py, Image img)
        {
            // Both arrows are 75 by 75 at the reference; the constructor puts them at 35 and 50 of
            // 128 across and 199 of 256 down.
            img.Width = 75 * w / width_d;
            img.Height = 75 * h / height_d;
            Thickness margin = new Thickness();
            margin.Left = (px * (w - img.Width)) / 128;
            margin.Top = (py * (h - img.Height)) / 256;
            img.Margin = margin;
        }

        /// <summary>
        /// 下一页按的Set
        /// </summary>
        /// <param name="w">整个容器控件的宽</param>
        /// <param name="h">整个容器控件的高</param>
        /// <param name="px">下一页按的相对key.width=128</param>
        /// <param name="py">下一页按的相对key.height=256</param>
        /// <param name="img">控件</param>
        public static void NextPageimgSet(double w, double h, double px, double py, Image img)
        {
            img.Width = 75 * w / width_d;
            img.Height = 75 * h / height_d;
            Thickness margin = new Thickness();
            margin.Left = (px * (w - img.Width)) / 128;
            margin.Top = (py * (h - img.Height)) / 256;
            img.Margin = margin;
        }

        /// <summary>
        /// 当前页数图片Set
        /// </summary>
        /// <param name="w">整个容器控件的宽</param>
        /// <param name="h">整个容器控件的高</param>
        /// <param name="px">页数图片相对key.width=128</param>
        /// <param name="py">页数图片相对key.height=256</param>
        /// <param name="img">控件</param>
        public static void PageNumimgSet(double w, double h, double px, double py, Image img)
        {
            // The page badge and the number label share px 43, so they line up horizontally over
            // each other.
            img.Width = 34 * w / width_d;
            img.Height = 36 * h / height_d;
            Thickness margin = new Thickness();
            margin.Left = (px * (w - img.Width)) / 128;
            margin.Top = (py * (h - img.Height)) / 256;
            img.Margin = margin;
        }
        /// <summary>
        /// 页数值的Lable
        /// </summary>
        /// <param name="w">整个容器控件的宽</param>
        /// <param name="h">整个容器控件的高</param>
        /// <param name="px">label相对key.width=128</param>
        /// <param name="py">label相对key.height=256</param>
        /// <param name="lb">控件</param>
        public static void LablePageNumimgSet(double w, double h, double px, double py, Label lb)
        {
            // The label's taller box and its py of 191 keep its top within a pixel of the badge's:
            // 190 * (1040 - 36) / 256 ≈ 745.2 for the badge and 191 * (1040 - 42) / 256 ≈ 744.6
            // for the label at 1040 high.
            lb.Width = 34 * w / width_d;
            lb.Height = 42 * h / height_d;
            lb.FontSize = 20 * w / width_d;
            Thickness margin = new Thickness();
            margin.Left = (px * (w - lb.Width)) / 128;
            margin.Top = (py * (h - lb.Height)) / 256;
            lb.Margin = margin;
        }

        /// <summary>
        /// Moves forward only while NowPage is below Lib_Arr.Count. With 3 pages, clicks from page
        /// 1 reach page 3 and then return early. After the page changes, it repeats the setter's
        /// refresh steps in the same order: shelf image, hide all, fill, download.
        /// </summary>
        private void next_page_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (m_teachinginfo.Lib_Arr == null || m_teachinginfo.Lib_Arr.Count <= NowPage)
                return;
            else
            {
                NowPage = NowPage + 1;
                // G_Type is passed back in, so the tab highlight stays as it was; setShelfImageSource
                // re-parses and stores it again.
                setShelfImageSource(Common.global.G_Type.ToString());
                setTeachingBookDefault();
                setTeachingBookResourceAndVisible(this.m_teachinginfo.Lib_Arr[NowPage - 1]);
                saveImgToLocal(Common.global.G_DataALL.Oss_Url, this.m_teachinginfo.Lib_Arr[NowPage - 1]);
            }
        }

        /// <summary>
        /// Mirror of next_page_MouseDown that stops at page 1; on arriving there, the NowPage
        /// setter switches the previous arrow to its 左不 image.
        /// </summary>
        private void pre_page_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (NowPage >= 2)
            { NowPage = NowPage - 1; }
            else
                return;
            setShelfImageSource(Common.global.G_Type.ToString());
            setTeachingBookDefault();
            setTeachingBookResourceAndVisible(this.m_teachinginfo.Lib_Arr[NowPage - 1]);
            saveImgToLocal(Common.global.G_DataALL.Oss_Url, this.m_teachinginfo.Lib_Arr[NowPage - 1]);
        }

        /// <summary>
        /// Copies the first four category names onto the tab labels in order. Further categories
        /// get no tab, and a null or empty list leaves the current captions as they are.
        /// </summary>
        private void setLicateNames(List<Common.licateall> licatelist)
        {
            if (licatelist != null && licatelist.Count > 0)
            {
                for (int i = 0; i < licatelist.Count; i++)
                {
                    if (i == 0)
                    {
                        lb_book1.Content = licatelist[i].LC_NAME;
                    }
                    else if (i == 1)
                    {
                        lb_book2.Content = licatelist[i].LC_NAME;
                    }
                    else if (i == 2)
                    {
                        lb_book3.Content = licatelist[i].LC_NAME;
                    }
                    else if (i == 3)
                    {
                        lb_book4.Content = licatelist[i].LC_NAME;
                    }
                }
            }
        }

        /// <summary>
        /// Picks the shelf background and the tab colors from how many categories exist and which
        /// category ID equals type. The parsed number is stored as G_Type, which the paging
        /// handlers pass back in. Convert.ToInt32 throws a FormatException for non-numeric text
        /// before any visual change.
        /// </summary>
        private void setShelfImageSource(string type)
        {
            if (string.IsNullOrEmpty(type))
                return;
            else
                Common.global.G_Type = Convert.ToInt32(type);
            var imgbrush = new ImageBrush();
            // With four categories, every tab is shown. The IDs of tabs 2 to 4 select 书架2 to 书架4,
            // and anything else, including the first tab's ID, falls through to 书架1 with the first
            // tab highlighted. The selected tab takes #a7793c and the rest take #f9eccb.
            if (Common.global.G_Licateall.Count == 4)
            {
                lb_book1.Visibility = Visibility.Visible;
                lb_book2.Visibility = Visibility.Visible;
                lb_book3.Visibility = Visibility.Visible;
                lb_book4.Visibility = Visibility.Visible;
                if (type == Common.global.G_Licateall[1].ID)
                {
                    imgbrush.ImageSource = getImageSourceByString("img/书架2.png");
                    var colorBrush = new BrushConverter();
                    this.lb_book1.Foreground = (Brush)colorBrush.ConvertFromString("#f9eccb");
                    this.lb_book2.Foreground = (Brush)colorBrush.ConvertFromString("#a7793c");
                    this.lb_book3.Foreground = (Brush)colorBrush.ConvertFromString("#f9eccb");
                    this.lb_book4.Foreground = (Brush)colorBrush.ConvertFromString("#f9eccb");
                }
                else if (type == Common.global.G_Licateall[2].ID)
                {
                    imgbrush.ImageSource = getImageSourceByString("img/书架3.png");
                    var colorBrush = new BrushConverter();
                    this.lb_book1.Foreground = (Brush)colorBrush.ConvertFromString("#f9eccb");
                    this.lb_book2.Foreground = (Brush)colorBrush.ConvertFromString("#f9eccb");
                    this.lb_book3.Foreground = (Brush)colorBrush.ConvertFromString("#a7793c");
                    this.lb_book4.Foreground = (Brush)colorBrush.ConvertFromString("#f9eccb");
                }
                else if (type == Common.global.G_Licateall[3].ID)
                {
                    imgbrush.ImageSource = getImageSourceByString("img/书架4.png");
                    var colorBrush = new BrushConverter();
                    this.lb_book1.Foreground = (Brush)colorBrush.ConvertFromString("#f9eccb");
                    this.lb_book2.Foreground = (Brush)colorBrush.ConvertFromString("#f9eccb");
                    this.lb_book3.Foreground = (Brush)colorBrush.ConvertFromString("#f9eccb");
                    this.lb_book4.Foreground = (Brush)colorBrush.ConvertFromString("#a7793c");
                }
                else
                {
                    imgbrush.ImageSource = getImageSourceByString("img/书架1.png");
                    var colorBrush = new BrushConverter();
                    this.lb_book1.Foreground = (Brush)colorBrush.ConvertFromString("#a7793c");
                    this.lb_book2.Foreground = (Brush)colorBrush.ConvertFromString("#f9eccb");
                    this.lb_book3.Foreground = (Brush)colorBrush.ConvertFromString("#f9eccb");
                    this.lb_book4.Foreground = (Brush)colorBrush.ConvertFromString("#f9eccb");
                }
            }
            else if (Common.global.G_Licateall.Count == 3)
            {
                // Three categories collapse the fourth tab and use 书架9 to 书架11. Neither this case
                // nor the two-tab case has a fallback branch: a type matching none of the IDs
                // leaves the brush without an image and the tab colors as they were.
                lb_book1.Visibility = Visibility.Visible;
                lb_book2.Visibility = Visibility.Visible;
                lb_book3.Visibility = Visibility.Visible;
                lb_book4.Visibility = Visibility.Collapsed;
                if (type == Common.global.G_Licateall[0].ID)
                {
                    imgbrush.ImageSource = getImageSourceByString("img/书架9.png");
                    var colorBrush = new BrushConverter();
                    this.lb_book1.Foreground = (Brush)colorBrush.ConvertFromString("#a7793c");
                    this.lb_book2.Foreground = (Brush)colorBrush.ConvertFromString("#f9eccb");
                    this.lb_book3.Foreground = (Brush)colorBrush.ConvertFromString("#f9eccb");
                }
                else if (type == Common.global.G_Licateall[1].ID)
                {
                    imgbrush.ImageSource = getImageSourceByString("img/书架10.png");
                    var colorBrush = new BrushConverter();
                    this.lb_book1.Foreground = (Brush)colorBrush.ConvertFromString("#f9eccb");
                    this.lb_book2.Foreground = (Brush)colorBrush.ConvertFromString("#a7793c");
                    this.lb_book3.Foreground = (Brush)colorBrush.ConvertFromString("#f9eccb");
                }
                else if (type == Common.global.G_Licateall[2].ID)
                {
                    imgbrush.ImageSource = getImageSourceByString("img/书架11.png");
                    var colorBrush = new BrushConverter();
                    this.lb_book1.Foreground = (Brush)colorBrush.ConvertFromString("#f9eccb");
                    this.lb_book2.Foreground = (Brush)colorBrush.ConvertFromString("#f9eccb");
                    this.lb_book3.Foreground = (Brush)colorBrush.ConvertFromString("#a7793c");
                }
            }
            else if (Common.global.G_Licateall.Count == 2)
            {
                // Two categories use 书架7 and 书架8 and collapse tabs three and four.
                lb_book1.Visibility = Visibility.Visible;
                lb_book2.Visibility = Visibility.Visible;
                lb_book3.Visibility = Visibility.Collapsed;
                lb_book4.Visibility = Visibility.Collapsed;
                if (type == Common.global.G_Licateall[0].ID)
                {
                    imgbrush.ImageSource = getImageSourceByString("img/书架7.png");
                    var colorBrush = new BrushConverter();
                    this.lb_book1.Foreground = (Brush)colorBrush.ConvertFromString("#a7793c");
                    this.lb_book2.Foreground = (Brush)colorBrush.ConvertFromString("#f9eccb");
                }
                else if (type == Common.global.G_Licateall[1].ID)
                {
                    imgbrush.ImageSource = getImageSourceByString("img/书架8.png");
                    var colorBrush = new BrushConverter();
                    this.lb_book1.Foreground = (Brush)colorBrush.ConvertFromString("#f9eccb");
                    this.lb_book2.Foreground = (Brush)colorBrush.ConvertFromString("#a7793c");
                }
            }
            else if (Common.global.G_Licateall.Count == 1)
            {
                // With one category, no ID is compared, and the single tab is always highlighted
                // on 书架6. Any other count, including zero, skips every branch: tab visibility and
                // colors stay unchanged and the background becomes a brush with no image.
                lb_book1.Visibility = Visibility.Visible;
                lb_book2.Visibility = Visibility.Collapsed;
                lb_book3.Visibility = Visibility.Collapsed;
                lb_book4.Visibility = Visibility.Collapsed;
                imgbrush.ImageSource = getImageSourceByString("img/书架6.png");
                var colorBrush = new BrushConverter();
                this.lb_book1.Foreground = (Brush)colorBrush.ConvertFromString("#a7793c");
            }
            // Fill stretches the shelf image to the control's size regardless of its aspect ratio,
            // and the background is replaced on every call.
            imgbrush.Stretch = Stretch.Fill;
            this.Background = imgbrush;
        }

        /// <summary>
        /// Resolves path against the working directory at call time and returns null when the file
        /// is missing, so a missing asset leaves the target Image empty rather than raising an
        /// error.
        /// </summary>
        public ImageSource getImageSourceByString(string path)
        {
            if (File.Exists(Environment.CurrentDirectory + @"\" + path))
                return new BitmapImage(new Uri(Environment.CurrentDirectory + @"\" + path, UriKind.RelativeOrAbsolute)); //path为图片的绝对路径或相对路径；
            else
                return null;
        }

        /// <summary>
        /// 当book当前为空时隐藏
        /// </summary>
        /// <param name="bookList"></param>
        private void setTeachingBookResourceAndVisible(List<Common.teachbookall> bookList)
        {
            // A null page list only sets the next arrow to its 右不 image; the slots stay as
            // setTeachingBookDefault left them.
            if (bookList == null)
            {
                next_page.Source = getImageSourceByString("img/右不.png");
                return;
            }
            else if (bookList.Count == 10)
            {
                // The next arrow uses its 右 image only when this page holds exactly ten books and
                // is not the last page. For example, with 3 pages a full page 2 shows 右, while
                // page 3, or any page with fewer than ten books, shows 右不.
                if (nowpage == allpage)
                    next_page.Source = getImageSourceByString("img/右不.png");
                else
                    next_page.Source = getImageSourceByString("img/右.png");
            }
            else
            {
                next_page.Source = getImageSourceByString("img/右不.png");
            }
            // Fills one slot for each of the first ten entries and ignores any beyond; it only
            // makes slots visible, so callers hide them first.
            for (int i = 0; i < bookList.Count; i++)
            {
                // A cover comes from bookimg only when its name stays inside that folder and the
                // file exists; otherwise the shared 书籍素材 image is used. A name such as ..\x.png
                // fails the first check.
                string bookimgPath = basePath + "\\bookimg\\";
                if (!isInsideFolder(bookimgPath, bookList[i].Img_Name) || !File.Exists(bookimgPath + bookList[i].Img_Name))
                    bookimgPath = basePath + "\\img\\书籍素材.png";
                else
                    bookimgPath = bookimgPath + bookList[i].Img_Name;
                if (i == 0)
                {
                    ucbook1.ImgStr = bookimgPath;
                    ucbook1.Visibility = Visibility.Visible;
                    img_lb1.Content = bookList[i].Lib_Name;
                    img_lb1.Visibility = Visibility.Visible;
                    // Recorded so that ucbook_MouseDown can report which book this slot shows.
                    bookid1 = bookList[i].ID;
                }
                else if (i == 1)
                {
                    ucbook2.ImgStr = bookimgPath;
                    ucbook2.Visibility = Visibility.Visible;
                    img_lb2.Content = bookList[i].Lib_Name;
                    img_lb2.Visibility = Visibility.Visible;
                    bookid2 = bookList[i].ID;
                }
                else if (i == 2)
                {
                    ucbook3.ImgStr = bookimgPath;
                    ucbook3.Visibility = Visibility.Visible;
                    img_lb3.Content = bookList[i].Lib_Name;
                    img_lb3.Visibility = Visibility.Visible;
                    bookid3 = bookList[i].ID;
                }
                else if (i == 3)
                {
                    ucbook4.ImgStr = bookimgPath;
                    ucbook4.Visibility = Visibility.Visible;
                    img_lb4.Content = bookList[i].Lib_Name;
                    img_lb4.Visibility = Visibility.Visible;
                    bookid4 = bookList[i].ID;
                }
                else if (i == 4)
                {
                    ucbook5.ImgStr = bookimgPath;
                    ucbook5.Visibility = Visibility.Visible;
                    img_lb5.Content = bookList[i].Lib_Name;
                    img_lb5.Visibility = Visibility.Visible;
                    bookid5 = bookList[i].ID;
                }
                else if (i == 5)
                {
                    ucbook6.ImgStr = bookimgPath;
                    ucbook6.Visibility = Visibility.Visible;
                    img_lb6.Content = bookList[i].Lib_Name;
                    img_lb6.Visibility = Visibility.Visible;
                    bookid6 = bookList[i].ID;
                }
                else if (i == 6)
                {
                    ucbook7.ImgStr = bookimgPath;
                    ucbook7.Visibility = Visibility.Visible;
                    img_lb7.Content = bookList[i].Lib_Name;
                    img_lb7.Visibility = Visibility.Visible;
                    bookid7 = bookList[i].ID;
                }
                else if (i == 7)
                {
                    ucbook8.ImgStr = bookimgPath;
                    ucbook8.Visibility = Visibility.Visible;
                    img_lb8.Content = bookList[i].Lib_Name;
                    img_lb8.Visibility = Visibility.Visible;
                    bookid8 = bookList[i].ID;
                }
                else if (i == 8)
                {
                    ucbook9.ImgStr = bookimgPath;
                    ucbook9.Visibility = Visibility.Visible;
                    img_lb9.Content = bookList[i].Lib_Name;
                    img_lb9.Visibility = Visibility.Visible;
                    bookid9 = bookList[i].ID;
                }
                else if (i == 9)
                {
                    ucbook10.ImgStr = bookimgPath;
                    ucbook10.Visibility = Visibility.Visible;
                    img_lb10.Content = bookList[i].Lib_Name;
                    img_lb10.Visibility = Visibility.Visible;
                    bookid10 = bookList[i].ID;
                }
            }
        }

        /// <summary>
        /// Hides every book slot and name label. Hidden keeps their layout space, so the positions
        /// computed by setBookPosition stay valid when a page fills the slots again.
        /// </summary>
        private void setTeachingBookDefault()
        {
            ucbook1.Visibility = Visibility.Hidden;
            ucbook2.Visibility = Visibility.Hidden;
            ucbook3.Visibility = Visibility.Hidden;
            ucbook4.Visibility = Visibility.Hidden;
            ucbook5.Visibility = Visibility.Hidden;
            ucbook6.Visibility = Visibility.Hidden;
            ucbook7.Visibility = Visibility.Hidden;
            ucbook8.Visibility = Visibility.Hidden;
            ucbook9.Visibility = Visibility.Hidden;
            ucbook10.Visibility = Visibility.Hidden;
            img_lb1.Visibility = Visibility.Hidden;
            img_lb2.Visibility = Visibility.Hidden;
            img_lb3.Visibility = Visibility.Hidden;
            img_lb4.Visibility = Visibility.Hidden;
            img_lb5.Visibility = Visibility.Hidden;
            img_lb6.Visibility = Visibility.Hidden;
            img_lb7.Visibility = Visibility.Hidden;
            img_lb8.Visibility = Visibility.Hidden;
            img_lb9.Visibility = Visibility.Hidden;
            img_lb10.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// 存储书box图片
        /// </summary>
        /// <param name="basepath">oss路径值</param>
        /// <param name="booklist">保存的list</param>
        private static void saveImgToLocal(string basepath, List<Common.teachbookall> booklist)
        {
            // A null or empty page has nothing to fetch.
            if (booklist == null || booklist.Count == 0)
            {
                return;
            }
            for (int i = 0; i < booklist.Count; i++)
            {
                Common.teachbookall book = booklist[i];
                if (book != null)
                {
                    // The remote address joins the OSS base, the book's Img_Url and its Img_Name.
                    // The local copy is keyed by Img_Name alone, so books sharing a file name
                    // share one local file.
                    string url = basepath + "/" + book.Img_Url + book.Img_Name;
                    // Covers already on disk are skipped, so each file name is fetched at most
                    // once.
                    if (File.Exists(basePath + "\\bookimg\\" + book.Img_Name))
                    {
                        continue;
                    }
                    // WebClient.DownloadFile blocks until it finishes, so a page's covers are
                    // fetched one after another on the calling thread; in the tab and arrow
                    // handlers, that is the UI thread.
                    DownLoadFile(url, book.Img_Name, basePath + "\\bookimg");
                }
            }
        }

        /// <summary>
        /// 下载OSS上的文件到本地
        /// </summary>
        /// <param name="url">需要下载文件的地址</param>
        /// <param name="saveName">保存的名称</param>
        /// <param name="savepath">保存文件的路径</param>
        /// <returns>保存后的文件路径</returns>
        private static string DownLoadFile(string url, string saveName, string savepath)
        {
            // Any empty argument yields an empty string without touching the disk.
            if (string.IsNullOrEmpty(url) || string.IsNullOrEmpty(saveName) || string.IsNullOrEmpty(savepath))
            {
                return string.Empty;
            }
            // Rejects a saveName that resolves outside savepath, so a name containing .. segments
            // or a rooted path is never written.
            if (!isInsideFolder(savepath, saveName))
            {
                return string.Empty;
            }
            if (!Directory.Exists(savepath))
            {
                Directory.CreateDirectory(savepath);
            }
            // saveName is rebuilt as the full target path, which is also the return value.
            saveName = savepath + "\\" + saveName;
            try
            {
                WebClient webClient = new WebClient();
                webClient.DownloadFile(url, saveName);
            }
            catch (Exception e)
            {
                // On any failure, the exception message is shown in a modal Common.FrmMessage
                // constructed with 2, and the method carries on. The path is returned in that case
                // too, and saveImgToLocal ignores the result.
                Common.FrmMessage frm = new Common.FrmMessage(2, e.Message);
                frm.ShowDialog();
            }
            return saveName;
        }

        /// <summary>
        /// 判断文件名是否位于指定目录之内
        /// </summary>
        /// <param name="folder">目录</param>
        /// <param name="fileName">文件名</param>
        /// <returns>是否在目录内</returns>
        private static bool isInsideFolder(string folder, string fileName)
        {
            try
            {
                // GetFullPath resolves . and .. segments. The trailing backslash stops a sibling
                // folder that shares the prefix from matching: with a root ending in bookimg\, a
                // file resolving into bookimg2\ is rejected.
                string root = Path.GetFullPath(folder).TrimEnd('\\') + "\\";
                // Path.Combine returns fileName unchanged when it is rooted, so an absolute name
                // is judged by its own location.
                string full = Path.GetFullPath(Path.Combine(root, fileName));
                return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                // Invalid characters, a null name or any other error from the path calls counts as
                // outside the folder.
                return false;
            }
        }

        /// <summary>
        /// Bolds the name label of the hovered book, matched through the slot's control name;
        /// ucbook_MouseLeave restores normal weight the same way. Both depend on the slots keeping
        /// the names ucbook1 to ucbook10.
        /// </summary>
        private void ucbook_MouseEnter(object sender, MouseEventArgs e)
        {
            var obj = (UserControl1)sender;
            if (obj != null)
            {
                if (obj.Name == "ucbook1")
                    this.img_lb1.FontWeight = FontWeights.Bold;
                else if (obj.Name == "ucbook2")
                    this.img_lb2.FontWeight = FontWeights.Bold;
                else if (obj.Name == "ucbook3")
                    this.img_lb3.FontWeight = FontWeights.Bold;
                else if (obj.Name == "ucbook4")
                    this.img_lb4.FontWeight = FontWeights.Bold;
                else if (obj.Name == "ucbook5")
                    this.img_lb5.FontWeight = FontWeights.Bold;
                else if (obj.Name == "ucbook6")
                    this.img_lb6.FontWeight = FontWeights.Bold;
                else if (obj.Name == "ucbook7")
                    this.img_lb7.FontWeight = FontWeights.Bold;
                else if (obj.Name == "ucbook8")
                    this.img_lb8.FontWeight = FontWeights.Bold;
                else if (obj.Name == "ucbook9")
                    this.img_lb9.FontWeight = FontWeights.Bold;
                else if (obj.Name == "ucbook10")
                    this.img_lb10.FontWeight = FontWeights.Bold;
            }
        }

        private void ucbook_MouseLeave(object sender, MouseEventArgs e)
        {
            var obj = (UserControl1)sender;
            if (obj != null)
            {
                if (obj.Name == "ucbook1")
                    this.img_lb1.FontWeight = FontWeights.Normal;
                else if (obj.Name == "ucbook2")
                    this.img_lb2.FontWeight = FontWeights.Normal;
                else if (obj.Name == "ucbook3")
                    this.img_lb3.FontWeight = FontWeights.Normal;
                else if (obj.Name == "ucbook4")
                    this.img_lb4.FontWeight = FontWeights.Normal;
                else if (obj.Name == "ucbook5")
                    this.img_lb5.FontWeight = FontWeights.Normal;
                else if (obj.Name == "ucbook6")
                    this.img_lb6.FontWeight = FontWeights.Normal;
                else if (obj.Name == "ucbook7")
                    this.img_lb7.FontWeight = FontWeights.Normal;
                else if (obj.Name == "ucbook8")
                    this.img_lb8.FontWeight = FontWeights.Normal;
                else if (obj.Name == "ucbook9")
                    this.img_lb9.FontWeight = FontWeights.Normal;
                else if (obj.Name == "ucbook10")
                    this.img_lb10.FontWeight = FontWeights.Normal;
            }
        }

        /// <summary>
        /// Raises showBook with the ID recorded for the clicked slot. Hidden slots do not receive
        /// mouse input in WPF, so only slots filled for some page can be clicked.
        /// </summary>
        private void ucbook_MouseDown(object sender, MouseButtonEventArgs e)
        {
            var obj = (UserControl1)sender;
            if (obj != null)
            {
                if (obj.Name == "ucbook1")
                    this.showBook(bookid1);
                else if (obj.Name == "ucbook2")
                    this.showBook(bookid2);
                else if (obj.Name == "ucbook3")
                    this.showBook(bookid3);
                else if (obj.Name == "ucbook4")
                    this.showBook(bookid4);
                else if (obj.Name == "ucbook5")
                    this.showBook(bookid5);
                else if (obj.Name == "ucbook6")
                    this.showBook(bookid6);
                else if (obj.Name == "ucbook7")
                    this.showBook(bookid7);
                else if (obj.Name == "ucbook8")
                    this.showBook(bookid8);
                else if (obj.Name == "ucbook9")
                    this.showBook(bookid9);
                else if (obj.Name == "ucbook10")
                    this.showBook(bookid10);
            }
        }
    }
}
