/*
 * Maps one row of log_player_time: a player key, an Int32 date and a minute count stored as
 * double. Unlike the other log entities, it marks no column Required.
 */
using System;
using System.Data.Entity;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;


namespace Dorvimex.Game.Entity
{
   [Table("log_player_time")]
    public class LogPlayerTimes
    {
       public LogPlayerTimes() { }
       [Key]
       public Int32 logKey { get; set; }
       public Int32 playerKey { get; set; }
       public Int32 date { get; set; }
       public double timeMin { get; set; }
    }
}
