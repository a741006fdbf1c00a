using UnityEngine;

// the same singleton under a second name
public class SingleInstance<T> : SingletonMonoBehaviour<T> where T : MonoBehaviour
{
}
