/*
 * Result codes where OK is zero and every failure is negative, plus a generic delegate that
 * returns an int code and writes a string-array output.
 */
using UnityEngine;

namespace Dorvimex.Core.Libraries.ExpressionCalculator
{
  public enum ErrorType{
    OK = 0,

    PARAMETER_ERROR = -1,
    INDEX_NOT_FOUND = -2,
    DIVIDE_BY_ZERO = -1001,
    NO_OPERATION_FUNCTION = -2001
  }
  public delegate int CSVOperator<T>(T character, string[] input, out string[] output);
}
