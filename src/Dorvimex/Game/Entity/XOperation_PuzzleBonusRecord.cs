/*
 * Per-player puzzle completion for one operation, stored in xo_record_puzzle_bonus and serialized
 * with protobuf. It has separate flags for the normal and rare puzzles, and xOp_key and playerKey
 * serve as foreign keys.
 */
using ProtoBuf;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using UnityEngine;
using Dorvimex.Game.XOperation;

namespace Dorvimex.Game.Entity
{
    [Table("xo_record_puzzle_bonus")]
    [ProtoContract]
    public class XOperation_PuzzleBonusRecord
    {
        public XOperation_PuzzleBonusRecord(){}

        /// <summary>
        /// The key is not part of the protobuf contract because it has no ProtoMember.
        /// </summary>
        [Required]
        [Key]
        public int key { get; set; }
        
        [ForeignKey("xOp_key")]
        public XOperationBase xOperationBase { get; set; }

        [Required]
        [ProtoMember(10)]
        public int xOp_key {get; set;}

        [ForeignKey("playerKey")]
        public PlayerDBEntity playerData { get; set; }

        [Required]
        [ProtoMember(20)]        
        public int playerKey { get; set; }

        [Required]
        [ProtoMember(30)]
        public bool normalPuzzleComplete { get; set; }

        [Required]
        [ProtoMember(40)]
        public bool rarePuzzleComplete { get; set; }
    } 
}
