/*
 * Plain data shapes for a credit, which ties a Person to a Media item and records the credit type,
 * department, job and media type.
 */
using System.Collections.Generic;

namespace ScreenSearch.Models
{
    public class Media
    {
        public int id { get; set; }
        public string name { get; set; }
        public string original_name { get; set; }
        public string character { get; set; }
        /// <summary>
        /// Episodes are kept as untyped objects, while seasons use the Season type.
        /// </summary>
        public List<object> episodes { get; set; }
        public List<Season> seasons { get; set; }
    }

    public class Person
    {
        public string name { get; set; }
        public long id { get; set; }
    }

    public class Credit
    {
        public string credit_type { get; set; }
        public string department { get; set; }
        public string job { get; set; }
        public Media media { get; set; }
        public string media_type { get; set; }
        /// <summary>
        /// The credit id is a string, while Person.id is a long and Media.id is an int.
        /// </summary>
        public string id { get; set; }
        public Person person { get; set; }
    }
}
