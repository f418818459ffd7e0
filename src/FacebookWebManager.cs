/*
 * Declares an empty serializable component class with no members of its own.
 */
using System;
using UnityEngine;

[Serializable]
public class FacebookWebManager : MonoBehaviour {
}
