/*
 * Runs person-table statements through the one SqlMapper inherited from BaseService, each method
 * naming a mapped statement and passing either SQL text or a Person as its parameter. The two
 * Execute select methods take prepared SQL text, such as PersonQuery builds. For null or empty
 * text they return an empty list or 0 without calling the mapper.
 */
using System.Collections.Generic;
using System.Web;
using System.Collections;
using IBatisNet.DataMapper.Configuration;
using IBatisNet.DataMapper;
using IBatisNetDemo.Domain;
using IBatisNetDemo.QueryCondition;



namespace IBatisNetDemo.Service
{
    public class PersonService : BaseService
    {
        public PersonService()
        {
           
        }
        /// <summary>
        /// 执行select的Sql语句
        /// </summary>
        /// <param name="sqlStr"></param>
        /// <returns></returns>
        public IList<Person> ExecuteSelectSql(string sqlStr)
        {
            IList<Person> list = new List<Person>();
            if (!string.IsNullOrEmpty(sqlStr))
            {
                // The whole SQL string is the parameter object of the ExecuteSelectSql statement;
                // what actually runs depends on that mapped statement.
                list = SqlMap.QueryForList<Person>("ExecuteSelectSql", sqlStr);

            }
            return list;
        }
        /// <summary>
        /// 执行select的Sql语句
        /// </summary>
        /// <param name="sqlStr"></param>
        /// <returns></returns>
        public int ExecuteSelectCountSql(string sqlStr)
        {
            int num = 0;
            if (!string.IsNullOrEmpty(sqlStr))
            {
                object result = SqlMap.QueryForObject("ExecuteSelectCountSql", sqlStr);
                if (result != null)
                {
                    // The scalar goes through its text form, so any numeric type parses. A null
                    // result leaves 0, and text that is not an integer throws FormatException.
                    num = int.Parse(result.ToString());
                }
            }
            return num;
        }
        /// <summary>
        /// 执行insert的Sql语句
        /// </summary>
        public void ExecuteInsertSql()
        {
            // The row values are fixed, so each call inserts the same person.
            string sqlStr = "      insert into Person\r\n"+
           "      ( \r\n"+
           "      PER_FIRST_NAME,\r\n"+
           "      PER_LAST_NAME,\r\n"+
           "      PER_BIRTH_DATE,\r\n"+
           "      PER_WEIGHT_KG,\r\n"+
           "      PER_HEIGHT_M\r\n"+
           "      )\r\n"+
           "      values('joy','coder','2009-11-11','75.25','1.80')\r\n";

            SqlMap.Insert("ExecuteInsertSql", sqlStr);
            SqlMap.BeginTransaction();
            SqlMap.CommitTransaction();

        }
     
        
        /// <summary>
        /// 获取所有的Person
        /// </summary>
        /// <returns></returns>
        public IList<Person> GetAllPerson()
        {
            return SqlMap.QueryForList<Person>("SelectAllPerson", null);
        }
        public Person GetPerson(int Id)
        {
            return SqlMap.QueryForObject<Person>("SelectByPersonId", Id);
        }
        public int Create(Person person)
        {
            // The result of Insert is unboxed to int, so a null result or one of another type
            // throws at this cast.
            int PersonId = (int)SqlMap.Insert("InsertPerson", person);
            SqlMap.BeginTransaction();
            SqlMap.CommitTransaction();
            return PersonId;
            
        }

        public void Update(Person person)
        {
            SqlMap.Update("UpdatePerson", person);
        }

        public void Delete(Person person)
        {
            SqlMap.Delete("DeletePerson", person);
        }

    }
}
