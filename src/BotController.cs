/*
 * Declares a MonoBehaviour subclass that adds no members of its own.
 */
using UnityEngine;

public class BotController : MonoBehaviour {
}
