// Stand-in for IBatisNet.DataMapper's DomSqlMapBuilder, which no registry serves: own code, written from
// this project's callers. It reads the project's sqlmap.config into a SqlMapper.
using System.IO;
using System.Xml.Linq;

namespace IBatisNet.DataMapper.Configuration
{
    /// <summary>
    /// Builds a SqlMapper from a sqlmap.config stream.
    /// </summary>
    public class DomSqlMapBuilder
    {
        public SqlMapper Configure(Stream stream)
        {
            return new SqlMapper(XDocument.Load(stream).Root);
        }
    }
}
