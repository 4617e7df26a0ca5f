/*
 * Holds one person record as a serializable set of properties, each backed by a private field,
 * with no logic beyond get and set; TestPersonService passes it to the mapped statements and
 * receives it back from them.
 */
using System;

namespace IBatisNetDemo.Domain
{
    [Serializable]
    public class TestPerson
    {
        /// <summary>
        /// Nullable, unlike the int ID of Person, so a record whose ID has not been assigned reads
        /// as null rather than 0.
        /// </summary>
        private int? id;//ID
        private string firstName;//first_name
        private string lastName;//last_name
        /// <summary>
        /// The date and the two measurements are nullable, so a missing value stays null instead of
        /// becoming a default such as 0.
        /// </summary>
        private DateTime? birthDate;//birth_date
        private double? weightKG;//weight_KG
        private double? heightM;//height_M

        public TestPerson()
        {
        }
        #region get set

        /// <summary>
        /// Id
        /// </summary>
        public int? Id
        {
            set { id = value; }
            get { return id; }
        }
        /// <summary>
        /// FirstName
        /// </summary>
        public string FirstName
        {
            set { firstName = value; }
            get { return firstName; }
        }
        /// <summary>
        /// LastName
        /// </summary>
        public string LastName
        {
            set { lastName = value; }
            get { return lastName; }
        }
        /// <summary>
        /// BirthDate
        /// </summary>
        public DateTime? BirthDate
        {
            set { birthDate = value; }
            get { return birthDate; }
        }
        /// <summary>
        /// WeightInKilograms
        /// </summary>
        public double? WeightInKilograms
        {
            set { weightKG = value; }
            get { return weightKG; }
        }
        /// <summary>
        /// HeightInMeters
        /// </summary>
        public double? HeightInMeters
        {
            set { heightM = value; }
            get { return heightM; }
        }
        #endregion
    }


}
