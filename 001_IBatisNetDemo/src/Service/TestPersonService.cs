/*
 * Runs TestPerson operations, several through stored-procedure statements, over the SqlMapper
 * shared from BaseService. CreateByProc and Create differ in how they read the inserted key: the
 * first accepts a null or non-int result, while the second needs a boxed int. UpdateAndGetOutput
 * passes its values in a Hashtable so the statement can write an output value back under the
 * ReturnValue key.
 */
using System.Collections.Generic;
using System.Web;
using System.Collections;
using IBatisNet.DataMapper;
using IBatisNet.DataMapper.Configuration;
using IBatisNetDemo.Domain;
using IBatisNetDemo.QueryCondition;

namespace IBatisNetDemo.Service
{
    /// <summary>
    /// Every instance shares the one mapper that BaseService builds from the mapping file.
    /// </summary>
    public class TestPersonService : BaseService //这个继承只是为了初始化IBatis
    {
        public TestPersonService()
        {
        }

        public IList<TestPerson> GetPersonsByName(TestPerson model)
        {
            return SqlMap.QueryForList<TestPerson>("SelectByName", model);
        }

        /// <summary>
        /// 通过存储过程增加记录
        /// </summary>
        public int CreateByProc(TestPerson person)
        {
            int PersonId = 0;
            object id = SqlMap.Insert("InsertPersonByProc", person);
            SqlMap.BeginTransaction();
            SqlMap.CommitTransaction();
            if (id != null)
            {
                // Parsing the text form accepts any numeric key type; a null result returns 0.
                PersonId = int.Parse(id.ToString());
            }
            return PersonId;
        }

        /// <summary>
        /// 通过存储过程修改记录
        /// </summary>
        public int UpdateByProc(TestPerson person)
        {
            return SqlMap.Update("UpdatePersonByProc", person);
        }

        /// <summary>
        /// Update a Person and get output value.
        /// To get output value the Person is passed into the database in a HashTable
        /// </summary>
        public int UpdateAndGetOutput(TestPerson person)
        {
            int ReturnValue = 0;
            Hashtable hashTable = new Hashtable();
            // Seeded with a boxed 0 so the key exists before the call; if the statement writes
            // nothing back, 0 is returned.
            hashTable["ReturnValue"] = ReturnValue;
            hashTable["Id"] = person.Id;
            hashTable["FirstName"] = person.FirstName;
            hashTable["LastName"] = person.LastName;
            int num = SqlMap.Update("UpdatePersonByProcAndOutput", hashTable);
            // The row count from Update is replaced by the output value, which must be a boxed int
            // or the cast throws.
            num = (int)hashTable["ReturnValue"];
            return num;

        }

        /// <summary>
        /// 通过存储过程删除记录
        /// </summary>
        public void DeleteByProc(TestPerson person)
        {
            SqlMap.Delete("DeletePersonByProc", person); 
        }
        public IList<TestPerson> GetPersons(TestPerson model)
        {
            return SqlMap.QueryForList<TestPerson>("Select", model);
        }
        public int Create(TestPerson person)
        {
            // Unboxing to int throws if Insert returns null or a value of another type.
            int PersonId = (int)SqlMap.Insert("InsertPerson", person);
            SqlMap.BeginTransaction();
            SqlMap.CommitTransaction();
            return PersonId;
        }

        public void Update(TestPerson person)
        {
            SqlMap.Update("UpdatePerson", person);
        }

        public void Delete(TestPerson person)
        {
            SqlMap.Delete("DeletePerson", person);
        }

    }
}
