using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Common;

namespace Example
{
    /// <summary>
    /// Example host of the UCCourse bookshelf: it does the application's part and no more. It fills
    /// Common.global, shows the control in a window and shows the id that showBook hands on.
    /// Start: Example.exe &lt;base address of the cover store&gt;
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            var app = new Application();
            global.G_DataALL.Oss_Url = args.FirstOrDefault();
            global.G_Licateall = new List<licateall> { Category("1", "语文", 13), Category("2", "数学", 4), Category("3", "英语", 3) };
            global.G_TabType = global.G_Licateall[0].ID;

            var shelf = new UCCourse.UCCourse();
            shelf.m_Type = 1;
            shelf.m_TeachingInfo = global.G_Licateall[0];
            var window = new Window { Title = "UCCourse", Content = shelf, WindowState = WindowState.Maximized };
            shelf.showBook += id => MessageBox.Show(window, "showBook: " + id);
            app.Run(window);
        }

        /// <summary>
        /// A category of books named after it, in pages of up to ten as Lib_Arr holds them.
        /// </summary>
        private static licateall Category(string id, string name, int count)
        {
            var books = Enumerable.Range(1, count).Select(i => new teachbookall
            {
                ID = id + "-" + i,
                Lib_Name = name + i,
                Img_Name = id + "-" + i + ".png",
                Img_Url = "covers/"
            }).ToList();
            var pages = new List<List<teachbookall>>();
            for (int i = 0; i < books.Count; i += 10)
                pages.Add(books.Skip(i).Take(10).ToList());
            return new licateall { ID = id, LC_NAME = name, Lib_Arr = pages };
        }
    }
}
