/*
 * Runs the title screen. It slides the title object left with decaying speed and pushes this
 * object's Rigidbody2D right or left to switch between the menu and credits views. Button calls
 * load the game or quit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    private bool Credits = false;

    float _slideSpeed = .01f;
    public GameObject Yeehaw;
    public GameObject BackArrow;
    
    void Update()
    {
        
        Yeehaw.transform.Translate(Vector2.left*_slideSpeed);
        // Speed shrinks by 1% each frame, so the total travel approaches 0.01 × 101, about 1.01
        // units.
        _slideSpeed /= 1.01f;
        if (Input.GetKeyUp(KeyCode.Escape) == true)
        {
            Application.Quit();
        }
    }
    public void CreditsActivate()
    {
        GetComponent<Rigidbody2D>().AddForce(Vector2.right*1000);


    }

    public void MenuActivate()
    {
        BackArrow.SetActive(false);
        GetComponent<Rigidbody2D>().AddForce(Vector2.left*1000);
    }

    public void LoadGame()
    {
        SceneManager.LoadScene("Deckshell");
    }

    public void Quit()
    {
        Application.Quit();
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.name == "CreditsCollider")
        {
            // The back arrow appears only once this body reaches the credits collider, and
            // MenuActivate hides it again.
            BackArrow.SetActive(true);
        }
    }
}
