/*
 * Writes a generic list to the HTTP response as an Excel 2003 XML spreadsheet that the browser
 * downloads as export.xls. ExportExcel clears the response and sets the download headers. It then
 * writes a Workbook holding a single Worksheet and Table, with the header row first and then one
 * row per item, each cell read by reflection from the property named in columnsName. It ends the
 * response. WriteRow shares the same writer and puts every value out as a text cell.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Xml;

namespace DotNet.Common.Util
{
    /// <summary>
    /// Sends lists to the browser as Excel downloads.
    /// </summary>
    public static class ExcelUtil
    {
        private const string SpreadsheetNamespace = "urn:schemas-microsoft-com:office:spreadsheet";

        /// <summary>
        /// 方法说明：把list导出为Excel 2003 XML表格，作为.xls文件下载
        /// 输入参数：response, 表头, 表列名（属性名）, 数据
        /// 返    回：无
        /// </summary>
        public static void ExportExcel<T>(HttpResponse response, IList<string> headText, IList<string> columnsName, IList<T> list)
        {
            response.Clear();
            response.ContentType = "application/vnd.ms-excel";
            response.ContentEncoding = System.Text.Encoding.UTF8;
            response.AddHeader("Content-Disposition", "attachment; filename=export.xls");
            // Disposing the writer at the end of this block flushes the XML into response.Output
            // before response.End sends it.
            using (XmlWriter writer = XmlWriter.Create(response.Output))
            {
                writer.WriteProcessingInstruction("mso-application", "progid=\"Excel.Sheet\"");
                writer.WriteStartElement("", "Workbook", SpreadsheetNamespace);
                // Declaring the ss prefix on the root makes the ss:Name and ss:Type attributes
                // below bind to the spreadsheet namespace.
                writer.WriteAttributeString("xmlns", "ss", null, SpreadsheetNamespace);
                writer.WriteStartElement("", "Worksheet", SpreadsheetNamespace);
                writer.WriteAttributeString("ss", "Name", SpreadsheetNamespace, "Sheet1");
                writer.WriteStartElement("", "Table", SpreadsheetNamespace);
                WriteRow(writer, headText);
                foreach (T item in list)
                {
                    List<string> values = new List<string>();
                    // Each name must be a property of T. For a name that is not, GetProperty gives
                    // null and the GetValue call throws NullReferenceException.
                    foreach (string column in columnsName)
                    {
                        // A null value leaves its cell empty.
                        values.Add(Convert.ToString(typeof(T).GetProperty(column).GetValue(item, null)));
                    }
                    WriteRow(writer, values);
                }
                // WriteEndDocument closes every element still open (Table, Worksheet and Workbook)
                // in one call.
                writer.WriteEndDocument();
            }
            // In ASP.NET, End stops the page at once by raising ThreadAbortException, so no code
            // after this call in the caller runs.
            response.End();
        }

        private static void WriteRow(XmlWriter writer, IList<string> values)
        {
            writer.WriteStartElement("", "Row", SpreadsheetNamespace);
            foreach (string value in values)
            {
                writer.WriteStartElement("", "Cell", SpreadsheetNamespace);
                writer.WriteStartElement("", "Data", SpreadsheetNamespace);
                // Every cell is typed String, so numbers and dates reach Excel as text.
                writer.WriteAttributeString("ss", "Type", SpreadsheetNamespace, "String");
                writer.WriteString(value);
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }
    }
}
