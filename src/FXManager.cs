/*
 * Plays the super shot's effects: the slow-motion effect while time is slowed, the aura around the
 * striker and the spark where the racquet meets the ball, named for the striker's country and for
 * an attack or a defence. There is no particle art: each effect is an object placed in the scene
 * for its time.
 */
using UnityEngine;

public class FXManager : MonoBehaviour
{
    public static FXManager instance;

    private Country country;
    private GameObject slowMoEffect;
    private GameObject auraEffect;

    private readonly float sparkTime = 1f;

    void Awake()
    {
        instance = this;
        slowMoEffect = new GameObject("SuperSlowMo");
        slowMoEffect.transform.parent = transform;
        slowMoEffect.SetActive(false);
    }

    public void GetCharacterCountry(Country _country)
    {
        country = _country;
    }

    public void SuperSlowMoEnabled()
    {
        slowMoEffect.SetActive(true);
    }

    /// <summary>
    /// Ends the slow motion and takes the aura away.
    /// </summary>
    public void SuperSlowMoDisabled()
    {
        slowMoEffect.SetActive(false);
        if (auraEffect != null)
            Destroy(auraEffect);
    }

    public void AuraInit(GameObject _target, bool _isAttack, bool _isActive)
    {
        if (auraEffect != null)
            Destroy(auraEffect);
        if (!_isActive) return;

        auraEffect = new GameObject("Aura_" + country + (_isAttack ? "_Attack" : "_Defend"));
        auraEffect.transform.parent = _target.transform;
        auraEffect.transform.localPosition = Vector3.zero;
    }

    public void SparkInit_SS(Vector3 _position, bool _isAttack)
    {
        GameObject spark = new GameObject("Spark_" + country + (_isAttack ? "_Attack" : "_Defend"));
        spark.transform.position = _position;
        Destroy(spark, sparkTime);
    }
}
