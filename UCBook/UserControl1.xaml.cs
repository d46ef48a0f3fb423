/*
 * Shows one book cover whose image is loaded as soon as ImgStr is set.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace UCBook
{
    /// <summary>
    /// 书架上的一本书：封面图片充满整个控件
    /// </summary>
    public partial class UserControl1 : UserControl
    {
        private string m_imgstr;
        /// <summary>
        /// 封面图片文件的完整路径
        /// </summary>
        public string ImgStr
        {
            get { return m_imgstr; }
            set
            {
                this.m_imgstr = value;
                // The image loads at once; a relative or malformed path makes the Uri constructor
                // throw, after m_imgstr has already changed.
                img_book.Source = new BitmapImage(new Uri(m_imgstr, UriKind.Absolute));
            }
        }

        public UserControl1()
        {
            InitializeComponent();
        }
    }
}
