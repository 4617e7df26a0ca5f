/*
 * Exercises PersonService end to end against the database. The tests cover create, read, update
 * and delete of a person, the fixed insert statement, paged searches built by PersonQuery,
 * creation from many threads at once, names with an apostrophe, empty statements and the
 * page-count arithmetic. Each test makes its own rows under a fresh last name from NewName and
 * filters by it, so rows left by earlier runs or by other tests don't change the counts. Where a
 * test counts the shared fixed "joy coder" row, it compares the counts before and after rather
 * than an absolute number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using IBatisNetDemo.Domain;
using IBatisNetDemo.QueryCondition;
using IBatisNetDemo.Service;
using Xunit;

// The tests share one database: they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace IBatisNetDemo.Tests
{
    /// <summary>
    /// PersonService against the SQL Server stand-in that test.sh starts.
    /// </summary>
    public class PersonServiceTests
    {
        private readonly PersonService service = new PersonService();

        /// <summary>
        /// A last name that no other test uses.
        /// </summary>
        public static string NewName()
        {
            // An "N" followed by the first 12 of the GUID's 32 hex digits, which is random enough
            // that names don't collide across tests or runs.
            return "N" + Guid.NewGuid().ToString("N").Substring(0, 12);
        }

        [Fact]
        public void PersonRecordsAreCreatedReadUpdatedAndDeleted()
        {
            Person person = new Person();
            person.FirstName = "Ann";
            person.LastName = NewName();
            person.BirthDate = new DateTime(1980, 5, 6);
            person.WeightInKilograms = 61.5;
            int id = service.Create(person);
            Assert.True(id > 0);

            Person read = service.GetPerson(id);
            Assert.Equal(person.LastName, read.LastName);
            Assert.Equal(new DateTime(1980, 5, 6), read.BirthDate);
            Assert.Equal(61.5, read.WeightInKilograms);
            // HeightInMeters was never set, so it must come back null, which checks that an empty
            // nullable column reads back as null.
            Assert.Null(read.HeightInMeters);

            read.FirstName = "Anna";
            read.HeightInMeters = 1.7;
            service.Update(read);
            Assert.Equal("Anna", service.GetPerson(id).FirstName);
            Assert.Equal(1.7, service.GetPerson(id).HeightInMeters);
            Assert.Contains(service.GetAllPerson(), p => p.Id == id && p.FirstName == "Anna");

            service.Delete(read);
            // GetPerson must give null for an id that no longer has a row.
            Assert.Null(service.GetPerson(id));
        }

        [Fact]
        public void ExecuteInsertSqlAddsTheFixedRow()
        {
            Func<int> joyCoders = () => service.GetAllPerson().Count(p => p.FirstName == "joy" && p.LastName == "coder"
                && p.BirthDate == new DateTime(2009, 11, 11) && p.WeightInKilograms == 75.25 && p.HeightInMeters == 1.8);
            int before = joyCoders();
            service.ExecuteInsertSql();
            Assert.Equal(before + 1, joyCoders());
        }

        [Fact]
        public void SearchPagesThroughPeopleNewestFirst()
        {
            string lastName = NewName();
            List<int> ids = new List<int>();
            for (int i = 0; i < 12; i++)
            {
                Person person = new Person();
                person.FirstName = i == 0 ? "Zed" : "Bob";
                person.LastName = lastName;
                ids.Add(service.Create(person));
            }
            // The ids were created oldest first. Reversed, they are in PER_ID DESC order, the
            // order the pages must show, provided each insert gets a higher id.
            ids.Reverse();

            // The query asks for page 1 at 10 rows a page, sorted by PER_ID descending. With 12
            // matching rows, page 1 holds the 10 newest ids and page 2 the remaining 2.
            PersonQuery query = new PersonQuery(1, 10, "PER_ID", "DESC");
            query.Query.LastName = lastName;
            Assert.Equal(12, service.ExecuteSelectCountSql(query.GetTotalCountSqlString()));
            Assert.Equal(ids.Take(10), service.ExecuteSelectSql(query.GetSqlString()).Select(p => p.Id));
            query.NowPage = 2;
            Assert.Equal(ids.Skip(10), service.ExecuteSelectSql(query.GetSqlString()).Select(p => p.Id));

            // "Ze" must match only "Zed", the first person created, so the count drops to 1 and
            // the single row is the last id of the reversed list.
            query.Query.FirstName = "Ze";
            Assert.Equal(1, service.ExecuteSelectCountSql(query.GetTotalCountSqlString()));
            query.NowPage = 1;
            Assert.Equal(ids.Last(), service.ExecuteSelectSql(query.GetSqlString()).Single().Id);

            // Ascending by a first name that eleven of them share: page 2 holds the last Bob and Zed.
            query = new PersonQuery(2, 10, "PER_FIRST_NAME", "ASC");
            query.Query.LastName = lastName;
            List<int> secondPage = service.ExecuteSelectSql(query.GetSqlString()).Select(p => p.Id).ToList();
            Assert.Equal(ids.Last(), secondPage.Last());
            query.NowPage = 1;
            // Pages 1 and 2 together, sorted by id descending, must equal all twelve ids. Thus no
            // row may appear on both pages or be lost between them, even though eleven rows share
            // the sort key.
            Assert.Equal(ids, service.ExecuteSelectSql(query.GetSqlString()).Select(p => p.Id).Concat(secondPage).OrderByDescending(id => id));
        }

        [Fact]
        public void PeopleAreCreatedWhileOtherRequestsBuildServices()
        {
            Person person = new Person();
            person.LastName = NewName();
            // Fifty creations run in parallel, each on a new PersonService and all inserting the
            // same person, and exactly 50 rows with that last name must result.
            Parallel.For(0, 50, i => new PersonService().Create(person));
            Assert.Equal(50, service.GetAllPerson().Count(p => p.LastName == person.LastName));
        }

        [Fact]
        public void SearchQuotesNamesAndFallsBackToDescending()
        {
            Person person = new Person();
            person.LastName = "O'" + NewName();
            int first = service.Create(person);
            int second = service.Create(person);

            // The unknown direction "sideways" is expected to fall back to descending, so the
            // later id comes first. The apostrophe in the last name must survive the search's
            // quoting.
            PersonQuery query = new PersonQuery(1, 10, "PER_ID", "sideways");
            query.Query.LastName = person.LastName;
            Assert.Equal(new[] { second, first }, service.ExecuteSelectSql(query.GetSqlString()).Select(p => p.Id));
        }

        [Fact]
        public void EmptyStatementsGiveNoRows()
        {
            // An empty or null statement must give an empty list and a zero count rather than an
            // error.
            Assert.Empty(service.ExecuteSelectSql(""));
            Assert.Equal(0, service.ExecuteSelectCountSql(null));
        }

        [Fact]
        public void TotalPgCountRoundsUpAndNeedsRecordsPerPage()
        {
            PersonQuery query = new PersonQuery(1, 10);
            // Each pair is a total count and its expected page count at 10 per page: 23 gives 3
            // (rounded up), 20 gives exactly 2 and 0 gives 0.
            foreach (int[] countAndPages in new[] { new[] { 23, 3 }, new[] { 20, 2 }, new[] { 0, 0 } })
            {
                query.TotalCount = countAndPages[0];
                // Assigning 0 is how the test triggers the computation. The getter must then
                // return the count worked out from TotalCount and RecordsPerPg, not the 0
                // assigned.
                query.TotalPgCount = 0;
                Assert.Equal(countAndPages[1], query.TotalPgCount);
            }
            query.RecordsPerPg = 0;
            // With zero records per page the computation divides by zero, and the setter must
            // throw.
            Assert.Throws<DivideByZeroException>(() => query.TotalPgCount = 0);
        }
    }
}
