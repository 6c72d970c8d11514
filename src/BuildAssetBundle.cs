/*
 * An empty StateMachineBehaviour subclass with no fields or callbacks.
 */
using UnityEngine;

public class BuildAssetBundle : StateMachineBehaviour { 

}
