/*
 * Exercises TestPersonService against the database. One test takes a person through create,
 * update, update with an output value and delete, all by stored procedure. The other creates a
 * person, finds it by name, updates its weight and deletes it. Probe builds a TestPerson that
 * carries only an id. It is used to look a row up or, with an id that names no row, to show that
 * nothing is updated.
 */
using System;
using System.Linq;
using IBatisNetDemo.Domain;
using IBatisNetDemo.Service;
using Xunit;

namespace IBatisNetDemo.Tests
{
    /// <summary>
    /// TestPersonService against the SQL Server stand-in that test.sh starts.
    /// </summary>
    public class TestPersonServiceTests
    {
        private readonly TestPersonService service = new TestPersonService();

        private TestPerson Probe(int id)
        {
            TestPerson probe = new TestPerson();
            probe.Id = id;
            return probe;
        }

        [Fact]
        public void StoredProceduresRoundTripAsPersonTestRunsThem()
        {
            TestPerson p = new TestPerson();
            p.BirthDate = new DateTime(1970, 1, 2);
            p.FirstName = "Bill";
            p.LastName = PersonServiceTests.NewName();
            p.WeightInKilograms = 70.0D;
            p.HeightInMeters = 1.77D;
            int id = service.CreateByProc(p);
            Assert.True(id > 0);

            p.Id = id;
            p.FirstName = "Richard";
            p.LastName = "Ritcher";
            p.HeightInMeters = 1.80D;
            // UpdateByProc must report the rows affected, which is 1 for the existing id.
            Assert.Equal(1, service.UpdateByProc(p));
            TestPerson updated = service.GetPersons(Probe(id)).Single();
            Assert.Equal("Richard", updated.FirstName);
            Assert.Equal("Ritcher", updated.LastName);
            Assert.Equal(1.80D, updated.HeightInMeters);

            p = new TestPerson();
            p.Id = id;
            p.FirstName = "John";
            p.LastName = "Doe";
            Assert.Equal(1, service.UpdateAndGetOutput(p));
            // int.MaxValue names no row, so the value returned must be 0.
            Assert.Equal(0, service.UpdateAndGetOutput(Probe(int.MaxValue)));

            service.DeleteByProc(p);
            Assert.Empty(service.GetPersons(Probe(id)));
        }

        [Fact]
        public void TestPersonRecordsAreFoundByNameUpdatedAndDeleted()
        {
            TestPerson person = new TestPerson();
            person.FirstName = "Bill";
            person.LastName = PersonServiceTests.NewName();
            int id = service.Create(person);
            Assert.True(id > 0);

            TestPerson probe = new TestPerson();
            probe.FirstName = "Bill";
            probe.LastName = person.LastName;
            Assert.Equal(id, service.GetPersonsByName(probe).Single().Id);
            // Changing only the last name must stop the row from matching, which shows that both
            // names take part in the search.
            probe.LastName = "Roe";
            Assert.DoesNotContain(service.GetPersonsByName(probe), found => found.Id == id);

            person.Id = id;
            person.WeightInKilograms = 80.5;
            service.Update(person);
            Assert.Equal(80.5, service.GetPersons(Probe(id)).Single().WeightInKilograms);
            service.Delete(person);
            Assert.Empty(service.GetPersons(Probe(id)));
        }
    }
}
