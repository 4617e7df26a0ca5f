/*
 * Builds SQL text for paged, sorted reads of the person table, filtered by the names held in a
 * Person. GetSqlString and GetTotalCountSqlString both take their filter from GetWhereSqlString,
 * so the page query and the count query match the same rows. The sort column is bracket-quoted,
 * and the direction is reduced to ASC, DESC or nothing before either goes into the text. The TOP
 * and bracket syntax is that of SQL Server.
 */
using System;
using System.Text;
using IBatisNetDemo.Domain;

namespace IBatisNetDemo.QueryCondition
{
    /// <summary>
    /// Summary description for PersonQuery.
    /// </summary>
    [Serializable]
    public class PersonQuery : BaseQueryCondition
    {
        /// <summary>
        /// 检索状态的实体类
        /// </summary>
        private Person query;
        /// <summary>
        /// Only FirstName and LastName of this Person are read when filtering; when it is null, no
        /// filter is added.
        /// </summary>
        public Person Query
        {
            get { return this.query; }
            set { this.query = value; }
        }

        /// <summary>
        /// 相对应数据库表的名称
        /// </summary>
        public string TableName
        {
            get { return "person"; }
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        public PersonQuery()
        {
        }

        public PersonQuery(int nowPg, int recordsPerPg)
        {
            this.query = new Person();
            this.NowPage = nowPg;
            this.RecordsPerPg = recordsPerPg;
            this.SortColumn = "ID";
            this.SortDirection = SortDirection;

        }
        /// <summary>
        /// Normalizes its sort input: a null or empty column becomes ID, and the direction is
        /// upper-cased when it matches ASC or DESC in any case, otherwise it becomes DESC. For
        /// example, "asc" becomes "ASC", while "up" or null becomes "DESC".
        /// </summary>
        public PersonQuery(int nowPg, int recordsPerPg, string sortColumn, string sortDirection)
        {
            this.query = new Person();
            this.NowPage = nowPg;
            this.RecordsPerPg = recordsPerPg;
            if (string.IsNullOrEmpty(sortColumn))
            {
                this.SortColumn = "ID";
            }
            else
            {
                this.SortColumn = sortColumn;
            }
            if (string.IsNullOrEmpty(sortDirection))
            {
                SortDirection = "DESC";
            }
            else
            {
                if (string.Compare(sortDirection.ToUpper(), "DESC") == 0 || string.Compare(sortDirection.ToUpper(), "ASC") == 0)
                {
                    this.SortDirection = sortDirection.ToUpper();
                }
                else
                {
                    SortDirection = "DESC";
                }
            }

        }

        /// <summary>
        /// 方法说明：获取查询的主键记录
        /// 输入参数：无
        /// 返    回：string
        /// </summary>
        public override string GetSqlString()
        {
            string sqlStr = string.Empty;
            string strCondition = this.GetWhereSqlString();
            // The first page needs only TOP n; later pages skip the keys of earlier rows with a
            // nested subquery. PER_ID breaks ties in the sort column, so every page sees one order.
            if (NowPage == 1)
            {
                // Placeholders: {0} is the page size, {1} the where fragment, {2} the quoted sort
                // column and {3} the direction.
                sqlStr = " select top {0} " +
                 "PER_ID," +
                 "PER_FIRST_NAME," +
                 "PER_LAST_NAME," +
                 "PER_BIRTH_DATE," +
                 "PER_WEIGHT_KG," +
                 "PER_HEIGHT_M " +
                 " from " + TableName + "  where 1=1 {1} order by " + TableName + ".{2}  {3}, " + TableName + ".PER_ID";

                sqlStr = string.Format(sqlStr, RecordsPerPg.ToString(), strCondition, QuotedSortColumn(), OrderDirection());
            }
            else
            {
                // The where fragment {2} and the order {3} {4} appear both inside and outside the
                // subquery, so the skipped keys come from the same filtered, ordered list as the
                // page itself. The fragment starts with "and", so it follows the not in clause
                // directly.
                sqlStr = " select top {0} " +
                     "PER_ID," +
                     "PER_FIRST_NAME," +
                     "PER_LAST_NAME," +
                     "PER_BIRTH_DATE," +
                     "PER_WEIGHT_KG," +
                     "PER_HEIGHT_M " +
                     " from " + TableName + "  where " + TableName + ".PER_ID not in (select PER_ID from " +
                     " (select top {1} " + TableName + ".PER_ID from " + TableName + "  where 1=1 {2}  order by " + TableName + ".{3} {4}, " + TableName + ".PER_ID) tbTemp" +
                     ") {2} order by " + TableName + ".{3} {4}, " + TableName + ".PER_ID";

                // For NowPage 3 and RecordsPerPg 10, the inner TOP is (3 - 1) * 10 = 20 and the
                // outer TOP is 10, giving rows 21 to 30.
                sqlStr = string.Format(sqlStr, RecordsPerPg.ToString(), ((NowPage - 1) * RecordsPerPg).ToString(), strCondition, QuotedSortColumn(), OrderDirection());
            }
            return sqlStr;
        }

        /// <summary>
        /// 方法说明：获取selectSql语句的where部分
        /// 输入参数：无
        /// 返    回：string
        /// </summary>
        /// <returns>返回的SQL语句的where部分</returns>
        public override string GetWhereSqlString()
        {
            string sqlStr = null;
            if (query == null)
            {
                sqlStr = string.Empty;
            }
            else
            {
                // Starts with a space, and each condition begins with "and", so the fragment can
                // follow "where 1=1" directly; with no names set it is a lone space.
                StringBuilder stringBuilder = new StringBuilder(" ");
                if (!string.IsNullOrEmpty(query.FirstName))
                {
                    // Single quotes are doubled so the name stays inside the SQL literal: O'Brien
                    // becomes like '%O''Brien%', which matches the name anywhere in the column.
                    stringBuilder.Append(string.Format("  and " + TableName + ".Per_First_Name  like '%{0}%' ", query.FirstName.Replace("'", "''")));
                }
                if (!string.IsNullOrEmpty(query.LastName))
                {
                    stringBuilder.Append(string.Format("  and " + TableName + ".Per_Last_Name like '%{0}%' ", query.LastName.Replace("'", "''")));
                }

                sqlStr = stringBuilder.ToString();
            }
            return sqlStr;
        }

        /// <summary>
        /// 方法说明：获取查询的总记录数
        /// 输入参数：无
        /// 返    回：string
        /// </summary>
        public override string GetTotalCountSqlString()
        {
            string strCondition = this.GetWhereSqlString();
            // Counts the non-null values of the quoted sort column under the same filter that
            // GetSqlString uses.
            return "select COUNT(" + QuotedSortColumn() + ") as TotalCount from " + TableName + " where 1=1 " + strCondition;
        }

        private string QuotedSortColumn()
        {
            string column = SortColumn ?? string.Empty;
            // Doubling ] keeps a name that contains it inside one identifier: a]b becomes [a]]b].
            // A null column gives [].
            return "[" + column.Replace("]", "]]") + "]";
        }

        private string OrderDirection()
        {
            // Ordinal, case-insensitive match. Any other value yields an empty string, and the
            // order by then falls back to the default ascending order.
            if (string.Compare(SortDirection, "ASC", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return "ASC";
            }
            if (string.Compare(SortDirection, "DESC", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return "DESC";
            }
            return string.Empty;
        }
    }
}
