/*
 * A Popup subclass with no members of its own, so it behaves exactly as Popup does.
 */
using UnityEngine;

public class RateThisAppPage : Popup
{
}
