using System;

namespace IBatisNetDemo.Domain
{
    /// <summary>
    /// Represents a Person in the database.
    /// </summary>
    [Serializable]
    public class Person
    {
        /// <summary>
        /// A plain int, so an unsaved Person has Id 0 rather than null.
        /// </summary>
        private int id;//ID
        private string firstName;//first_name
        private string lastName;//last_name
        /// <summary>
        /// Nullable, so a null database column maps without needing a placeholder date.
        /// </summary>
        private DateTime? birthDate;//birth_date
        private double? weightKG;//weight_KG
        private double? heightM;//height_M
        public Person()
        {
        }

        #region get set

        /// <summary>
        /// Id
        /// </summary>
        public int Id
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
