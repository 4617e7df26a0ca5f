/*
 * Holds the paging and sorting state of a query and declares three virtual hooks for SQL text,
 * each returning an empty string until a subclass overrides it. A subclass such as PersonQuery
 * reads NowPage, RecordsPerPg, SortColumn and SortDirection to build its statements. TotalPgCount
 * is derived rather than taken from the value given, so TotalCount and RecordsPerPg must be set
 * before it is assigned.
 */
using System;

namespace IBatisNetDemo.QueryCondition
{
    /// <summary>
    /// Summary description for BaseQueryCondition.
    /// </summary>
    [Serializable]
    public abstract class BaseQueryCondition
    {
        /// <summary>
        /// 当前显示页
        /// </summary>
        private int nowPage;
        /// <summary>
        /// Page numbers start at 1: PersonQuery treats 1 as the first page and, for any other page,
        /// skips (NowPage - 1) * RecordsPerPg rows.
        /// </summary>
        public int NowPage
        {
            get { return this.nowPage; }
            set { this.nowPage = value; }
        }

        /// <summary>
        /// 每一页显示的记录条数
        /// </summary>
        private int recordsPerPg;
        public int RecordsPerPg
        {
            get { return this.recordsPerPg; }
            set { this.recordsPerPg = value; }
        }

        /// <summary>
		/// querycondition对象查询出的记录条数
        /// </summary>
        private int totalCount;
        public int TotalCount
        {
            get { return this.totalCount; }
            set { this.totalCount = value; }
        }

        /// <summary>
        /// querycondition对象的页数
        /// </summary>
        private int totalPgCount;
        public int TotalPgCount
        {
            get
            {
                return this.totalPgCount;

            }
            // The assigned value is ignored. The setter computes the page count as TotalCount
            // divided by RecordsPerPg, rounded up. For example, 25 records at 10 per page give 25
            // % 10 = 5, so 25 / 10 + 1 = 3 pages; 20 records give exactly 2; 0 records give 0.
            set
            {
                try
                {
                    // If RecordsPerPg is 0, the integer % throws DivideByZeroException, which the
                    // catch blocks pass on to the caller, leaving totalPgCount unchanged.
                    if (this.totalCount % this.recordsPerPg == 0)
                    {
                        this.totalPgCount = this.totalCount / this.recordsPerPg;
                    }
                    else
                    {
                        this.totalPgCount = this.totalCount / this.recordsPerPg + 1;
                    }
                }
                catch (DivideByZeroException ex)
                {
                    throw ex;
                }
                catch (Exception ex)
                {
                    throw ex;
                }

            }
        }

        /// <summary>
        /// 排序的列名
        /// </summary>
        private string sortColumn;
        public string SortColumn
        {
            get { return this.sortColumn; }
            set { this.sortColumn = value; }
        }

        /// <summary>
        /// 排序的方向
        /// </summary>
        private string sortDirection;
        public string SortDirection
        {
            get { return this.sortDirection; }
            set { this.sortDirection = value; }
        }

        /// <summary>
        /// 方法说明：获取查询的主键记录
        /// 输入参数：无
        /// 返    回：string
        /// </summary>
        public virtual string GetSqlString()
        {
            return string.Empty;
        }

        /// <summary>
        /// 方法说明：获取selectSql语句的where部分
        /// 输入参数：无
        /// 返    回：string
        /// </summary>
        /// <returns>返回的SQL语句的where部分</returns>
        public virtual string GetWhereSqlString()
        {
            return string.Empty;
        }
        /// <summary>
        /// 方法说明：获取查询的总记录数
        /// 输入参数：无
        /// 返    回：string
        /// </summary>
        public virtual string GetTotalCountSqlString()
        {
            return string.Empty;
        }
    }
}
