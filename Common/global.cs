/*
 * Static fields here hold the state that the program and the bookshelf controls share. Nothing
 * here fills them, so every field except G_DataALL stays at its default until the host sets it.
 */
using System.Collections.Generic;

namespace Common
{
    /// <summary>
    /// 全局数据：程序与书架控件共用
    /// </summary>
    public static class global
    {
        /// <summary>书架当前页数（从1开始），新建的书架控件从这一页打开</summary>
        public static int G_PageNum;
        /// <summary>书架当前显示的分类</summary>
        public static licateall G_Teachinfo;
        /// <summary>全部分类</summary>
        public static List<licateall> G_Licateall;
        /// <summary>当前显示分类的ID</summary>
        public static string G_TabType;
        /// <summary>当前显示分类的ID（整数）</summary>
        public static int G_Type;
        /// <summary>
        /// Created with the class, so Oss_Url can be set without first creating a dataall; Oss_Url
        /// itself starts null.
        /// </summary>
        public static dataall G_DataALL = new dataall();
    }

    /// <summary>
    /// 程序的配置数据
    /// </summary>
    public class dataall
    {
        /// <summary>封面图片存储（OSS）的根地址</summary>
        public string Oss_Url { get; set; }
    }
}
