/*
 * Declares an empty UIBasic subclass that adds no members.
 */
using UnityEngine;

public class UIConnecting : UIBasic
{
}
