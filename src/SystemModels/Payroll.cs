/*
 * An entity for one payroll run's totals over a pay period, with hours and pay each split into
 * regular, overtime, paid time off, holiday and bereavement.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AMPClassLibrary.SystemModels
{
    public class Payroll
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]

        public Guid Id { get; set; }

        public DateTime PayrollDate { get; set; }

        public DateTime PayPeriodStart { get; set; }

        public DateTime PayPeriodEnd { get; set; }


        // Time entries
        public double RegularHours { get; set; }
        public double OvertimeHours { get; set; }
        public double PaidTimeOffHours { get; set; }
        public double HolidayHours { get; set; }
        public double BereavementHours { get; set; }
        /// <summary>
        /// Totals are stored fields, and nothing here derives them from the category fields above,
        /// so whatever fills them keeps them consistent.
        /// </summary>
        public double TotalHours { get; set; }

        // Wages
        public double RegularPay { get; set; }
        public double OvertimePay { get; set; }
        public double PaidTimeOffPay { get; set; }
        public double HolidayPay { get; set; }
        public double BereavementPay { get; set; }
        public double GrossPay { get; set; }

    }
}
