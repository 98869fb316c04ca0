/*
 * An entity for a named attendance code that belongs to one organization, with an optional numeric
 * value displayed to two decimals.
 */
using AMPClassLibrary.Models;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AMPClassLibrary.SystemModels
{
    public class AttendanceCode
    {
        /// <summary>
        /// The key is generated by the database on insert.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]

        public Guid Id { get; set; }

        public string Name { get; set; }

        [DisplayFormat(DataFormatString = "{0:N2}")]
        public Double? Value { get; set; }

        public Guid OrganizationID { get; set; }
        public virtual Organization Organization { get; set; }
    }
}
