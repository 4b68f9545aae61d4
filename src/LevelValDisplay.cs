/*
 * An empty component that declares no fields, methods or Unity messages.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class LevelValDisplay : MonoBehaviour
{
}
