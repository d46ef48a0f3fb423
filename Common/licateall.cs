/*
 * Data classes for a category and its books: a licateall holds its books already split into pages,
 * each page a list of teachbookall, so showing a page needs only an index into Lib_Arr.
 */
using System.Collections.Generic;

namespace Common
{
    /// <summary>
    /// 书籍分类及其全部书籍
    /// </summary>
    public class licateall
    {
        /// <summary>分类ID（十进制整数的文本）</summary>
        public string ID { get; set; }
        /// <summary>分类名称，即标签文字</summary>
        public string LC_NAME { get; set; }
        /// <summary>分类的书籍，按页分组，每页最多10本</summary>
        public List<List<teachbookall>> Lib_Arr { get; set; }
    }

    /// <summary>
    /// 书籍
    /// </summary>
    public class teachbookall
    {
        /// <summary>
        /// Book identifier as text; nothing here requires it to be unique or numeric.
        /// </summary>
        public string ID { get; set; }
        /// <summary>书名</summary>
        public string Lib_Name { get; set; }
        /// <summary>封面图片文件名</summary>
        public string Img_Name { get; set; }
        /// <summary>封面图片在OSS上的目录</summary>
        public string Img_Url { get; set; }
    }
}
