using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class Loader : MonoBehaviour
{
}
