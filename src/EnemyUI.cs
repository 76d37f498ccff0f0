using UnityEngine;
using UnityEngine.UI;

public class EnemyUI : MonoBehaviour
{
    [SerializeField]
    private Image healthBar;
    private Status status;
    // Start is called before the first frame update
    void Start()
    {
        status = GetComponent<Status>();
    }

    // Update is called once per frame
    void Update()
    {
        // The ×100 and ÷100 cancel out. For example, 30 of 120 health gives 0.25.
        healthBar.fillAmount = (status.health * 100f / status.maxHealth) / 100f;
    }
}
