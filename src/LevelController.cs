/*
 * Sets up a match: spawns two players from one prefab, gives each its mapping and a randomly
 * chosen gun arm, and moves them to their spawn points. It then runs a 60-second clock that
 * reloads scene 0 when it ends. For each player the mapping must be set before the arm, so the
 * arm's shooter receives the right mapping.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelController : MonoBehaviour
{
    [SerializeField] private Text clock;
    [SerializeField] private Transform p1Spawn;
    [SerializeField] private Transform p2Spawn;
    [SerializeField] private GameObject _playerPrefab;
    [SerializeField] private ControllerMapping _playerOneMapping;
    [SerializeField] private ControllerMapping _playerTwoMapping;
    [SerializeField] private GameObject[] guns;


    // Start is called before the first frame update
    void Start()
    {
        // Marks this object to persist across scene loads, so it outlives the reload at the end of
        // TimeGame.
        DontDestroyOnLoad(this);
        GameObject player = SpawnPlayer();
        player.GetComponent<CharacterController>().SetMapping(_playerOneMapping);
        player.GetComponent<CharacterController>().SetLeftArm(SelectRandomLimb());
        player.transform.position = p1Spawn.transform.position;

        GameObject player2 = SpawnPlayer();
        player2.GetComponent<CharacterController>().SetMapping(_playerTwoMapping);
        player2.GetComponent<CharacterController>().SetLeftArm(SelectRandomLimb());
        player2.transform.position = p2Spawn.transform.position;
        StartCoroutine(TimeGame());
    }

    private GameObject SpawnPlayer()
    {
        return Instantiate<GameObject>(_playerPrefab);
    }


    private GameObject SelectRandomLimb()
    {
        // Range(-1, 2) yields -1, 0 or 1, and clamping maps -1 to 0. So guns[0] is picked two
        // times in three, guns[1] once, and only the first two entries are ever used.
        int randomNr = UnityEngine.Random.Range(-1, 2);
        randomNr = Mathf.Clamp(randomNr, 0, 1);
        return Instantiate<GameObject>(guns[randomNr]);
    }

    private IEnumerator TimeGame()
    {
        int time = 0;
        while (time < 60)
        {
            // Shows the elapsed seconds from 0 through 59, each for one second, before the reload.
            clock.text = "" + time;
            time++;
            yield return new WaitForSeconds(1);
        }

        SceneManager.LoadScene(0);
    }
}
