/*
 * Empty MonoBehaviour component; attaching it adds no behaviour to objects.
 */
using UnityEngine;
public class FaceBookManager : MonoBehaviour
{
}
