/*
 * Spawns combat text labels under a canvas and picks their colour from the heal, crit and player
 * flags. Each label is then handed to its CombatText component with the shared direction and
 * fadeTime. Instance finds the manager in the scene on first use and caches it.
 */
using UnityEngine;
using UnityEngine.UI;
using Vector3 = UnityEngine.Vector3;

public class CombatTextManager : MonoBehaviour {

    static CombatTextManager instance;

    public GameObject CombatText;

    public float speed;
    public Vector3 direction;
    public float fadeTime;

    public RectTransform CbtCanvasTransform;

    public static CombatTextManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<CombatTextManager>();
            }
            return instance;
        }   
    }

    public void CreatText(Vector3 position, string text, bool crit, bool heal, bool player)
    {
        var cbtText = Instantiate(CombatText, position, Quaternion.identity);
        // Parenting to the canvas RectTransform puts the Text into that canvas's hierarchy.
        cbtText.transform.SetParent(CbtCanvasTransform);
        cbtText.GetComponent<Text>().text = text;
        // Non-crit colours are green for heals, white for the player and red otherwise. The crit
        // branch below overwrites the colour with yellow, so every crit is yellow, heals included.
        if (heal)
        {
            cbtText.GetComponent<Text>().color = Color.green;
        }
        else
        {
            if (player && (!crit))
            {
                cbtText.GetComponent<Text>().color = Color.white;
            }
            else 
                cbtText.GetComponent<Text>().color = Color.red;
            

            
        }

        // Non-crit text moves at speed 1 and crit text at 0.5. Both use the manager's direction
        // and fadeTime.
        if (!crit)
        {
            
            cbtText.GetComponent<Outline>().effectColor = Color.black;
            cbtText.GetComponent<RectTransform>().localScale = new Vector2(1, 1);
            cbtText.GetComponent<CombatText>().Initialize(1, direction, fadeTime);
        }
        else
        {
            cbtText.GetComponent<Text>().color = Color.yellow;
            cbtText.GetComponent<Outline>().effectColor = Color.black;
            cbtText.GetComponent<RectTransform>().localScale = new Vector2(1, 1);
            cbtText.GetComponent<CombatText>().Initialize(0.5f, direction, fadeTime);
        }
        

    }
}
