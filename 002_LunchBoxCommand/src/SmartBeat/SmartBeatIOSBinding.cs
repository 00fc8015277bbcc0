/*
 * Declares SmartBeatIOSBinding in the SmartBeat namespace as a class with no members.
 */
using UnityEngine;
using SmartBeat.MiniJSON;
namespace SmartBeat {
  public class SmartBeatIOSBinding {
  }

}
