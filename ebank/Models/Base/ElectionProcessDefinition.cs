/*
 * Stores an election process's start and end, each split over two DateTime members: one supplies
 * the date and the other the time of day. The From and To properties join each pair into a single
 * moment.
 */
using SQLite;
using System;

namespace ebank.Models.Base
{
    public class ElectionProcessDefinition
    {
        public int EVOTE_ElectionProcessDefinition_Id { get; set; }
        public string ElectionProcessDefinition_Description { get; set; }
        public DateTime ElectionProcessDefinition_DateStart { get; set; }
        public DateTime ElectionProcessDefinition_TimeStart { get; set; }
        public DateTime ElectionProcessDefinition_DateEnd { get; set; }
        public DateTime ElectionProcessDefinition_TimeEnd { get; set; }

        /// <summary>
        /// Takes year, month and day from DateStart and hour, minute and second from TimeStart. For
        /// example, any date in TimeStart with time 08:30:15 yields the DateStart day at 08:30:15.
        /// Milliseconds are dropped and the result's Kind is Unspecified.
        /// </summary>
        public DateTime From { get { return new DateTime(ElectionProcessDefinition_DateStart.Year, ElectionProcessDefinition_DateStart.Month, ElectionProcessDefinition_DateStart.Day, ElectionProcessDefinition_TimeStart.Hour, ElectionProcessDefinition_TimeStart.Minute, ElectionProcessDefinition_TimeStart.Second); } }
        /// <summary>
        /// Same joining rule for the end, using DateEnd for the day and TimeEnd for the time.
        /// Nothing checks that To falls after From.
        /// </summary>
        public DateTime To { get { return new DateTime(ElectionProcessDefinition_DateEnd.Year, ElectionProcessDefinition_DateEnd.Month, ElectionProcessDefinition_DateEnd.Day, ElectionProcessDefinition_TimeEnd.Hour, ElectionProcessDefinition_TimeEnd.Minute, ElectionProcessDefinition_TimeEnd.Second); } }
    }
}
