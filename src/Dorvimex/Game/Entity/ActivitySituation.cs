/*
 * Converts between a dictionary that maps activity order numbers to completion states and a
 * compact text form such as "1:1;2:0". In that form each pair is the key, a colon and the state
 * number, and pairs are separated by semicolons. parseToActivitySituationList reads the form and
 * parseToString writes it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Dorvimex.Game.Entity {
  public class ActivitySituation {
    public enum Situation {
      Uncompleted,
      Completed,
      Done
    }

    public ActivitySituation() { }
    public int order;
    public Situation situation;

    /// <summary>
    /// <para>將資料描述以string的方式作呈現，並用著String來建立資料型態</para>
    /// <para>情況設為1, KeyValue將以":"符號相隔，pair資料將以";"符號相隔</para>
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public static Dictionary<int, Situation> parseToActivitySituationList(string data) {
      Dictionary<int, Situation> output = new Dictionary<int, Situation>();
      string[] rawData = data.Split (';');
      foreach (string rawPairStr in rawData) {
        string[] keyValueStr = rawPairStr.Split (':');
        // Pieces without exactly one colon are skipped, so an empty string or the "-" placeholder
        // gives an empty dictionary. A repeated key makes Add throw.
        if (keyValueStr.Length == 2) {
          int key = System.Convert.ToInt32 (keyValueStr[0]);
          // The cast does not check the range, so a number such as 7 becomes a Situation value
          // with no name.
          Situation value = (Situation)System.Convert.ToInt32 (keyValueStr[1]);
          output.Add (key, value);
        }
      }
      return output;
    }

    /// <summary>
    /// <para>將活動狀況列表轉成String</para>
    /// <para>情況設為1, KeyValue將以":"符號相隔，pair資料將以";"符號相隔</para>
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public static string parseToString (Dictionary<int, Situation> data) {
      StringBuilder outData = new StringBuilder ();
      foreach (var pair in data)
      {
        outData.Append(string.Empty + pair.Key + ":" + (int)pair.Value + ";");
      }
      if (outData.Length > 0) {
        // Drops the last semicolon; an empty dictionary gives an empty string.
        outData.Length--;
      }

      return outData.ToString ();
    }
  }
}
