using System.Reflection;
using System.IO;
using IBatisNet.DataMapper.Configuration;
using IBatisNet.DataMapper;


namespace IBatisNetDemo.Service
{
    public class BaseService
    {
        /// <summary>
        /// Static, so every service instance shares the one mapper, built once for the type.
        /// </summary>
        private static SqlMapper sqlMap;


        public SqlMapper SqlMap
        {
            get
            {

                return sqlMap;
            }
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        static BaseService()
        {
            // The manifest resource name must match the assembly's default namespace plus the file
            // name, or the stream is null and the builder fails.
            Assembly assembly = Assembly.Load("IBatisNetDemo");
            Stream stream = assembly.GetManifestResourceStream("IBatisNetDemo.sqlmap.config");

            DomSqlMapBuilder builder = new DomSqlMapBuilder();
            sqlMap = builder.Configure(stream);
            stream.Close();

        }
    }
}
