/*
 * Holds one hotline contact's name, postal address, phone, mail and bank details as public string
 * fields, with no behaviour of its own.
 */
using System.IO.Compression;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Lanravan.Lohn24
{
    public class HotlineInfo
    {
        public string Name1;
        public string Name2;
        public string Street;
        public string StreetNumber;
        public string City;
        public string Postcode;
        public string Phone;
        public string Mail;
        public string Bank;
        /// <summary>
        /// Bank fields are plain strings; nothing here checks their format.
        /// </summary>
        public string IBAN;
        public string BIC;
        public string AccountOwner;
        public string CustomerNumberHotline;
        public string LSMandatFile;
    }
}
