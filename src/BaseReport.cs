/*
 * Holds what report classes share: the ExcelAgent that writes the workbook, the output name and
 * the source DataSet, plus string helpers; WriteExcelReport is virtual and empty here.
 */
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace WPFExcelReport
{
    public class BaseReport
    {
        public ExcelAgent exAgent = new ExcelAgent();
        public string filename;
        public DataSet dsSource;

        public BaseReport()
        {

        }

        public BaseReport(Dictionary<string, object> dicParameter)
        {
            // Throws KeyNotFoundException when the dictionary has no "dsSource" key.
            dsSource = (DataSet)dicParameter["dsSource"];
        }

        public string Right(string value, int length)
        {
            // Right("000101", 2) gives "01"; a length longer than the string throws.
            return value.Substring(value.Length - length);
        }

        /// <summary>
        /// The database hands Chinese text over as GB2312 bytes read as ISO-8859-1 characters.
        /// </summary>
        public string GetGB2312Value(string value)
        {
            return Encoding.GetEncoding("GB2312").GetString(Encoding.GetEncoding("ISO-8859-1").GetBytes(value));
        }

        public virtual void WriteExcelReport(string fileType)
        {

        }
    }
}
