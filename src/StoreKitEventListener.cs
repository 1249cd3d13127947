using UnityEngine;
using Prime31;

/// <summary>
/// 스토어 이벤트 리스너.
/// </summary>
public class StoreKitEventListener : MonoBehaviour
{
}
