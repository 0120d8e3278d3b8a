/*
 * Marks the stands' audience in a scene; the result scene looks it up by the object's name
 * ("AudienceController").
 */
using UnityEngine;

public class AudienceController : MonoBehaviour
{
}
