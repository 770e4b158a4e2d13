/*
 * A plain record of public fields describing a health insurance entry, with bank details,
 * addresses, a headquarter flag and change tracking; it has no behaviour of its own.
 */
using System;

namespace Lanravan.Lohn24
{
    public class HealthInsurance
    {
        public string Account;
        public string BLZ;
        public string Bank;
        public string City;
        public string CompanyNumber;
        public string D_VO;
        public string Description;
        public string Fax;
        public bool Headquarter;
        public int ID;

        public string LFZ_Adress;
        public string LFZ_City;
        public string LFZ_Name1;
        public string LFZ_Name2;
        public string LFZ_Street;
        public string LFZ_ZipCode;
        /// <summary>
        /// Stays at DateTime.MinValue unless a caller assigns it.
        /// </summary>
        public DateTime LastChange;
        public string LastChangeBy;
        public string Name1;
        public string Name2;
        public string Phone;
        public string Street;
        public string Type;
        public string ZipCode;
    }

}
