using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameLoopController : MonoBehaviour{
    bool levelCleared;
    Scene scene;

    private void Start(){
        levelCleared = false;
        // Cached at start; the level name used below comes from this scene.
        scene = SceneManager.GetActiveScene();
        // Polls for enemies every second, starting one second after load, rather than scanning the
        // scene each frame.
        InvokeRepeating("checkLevelCleared", 1, 1);
    }
    private void Update(){
        if (Input.GetKeyDown(KeyCode.Escape)){
            SceneManager.LoadScene("MainMenu");
        }
        // The flag is cleared before loading so the level change runs only once per detection.
        if (levelCleared) {
            levelCleared = false;
            changeLevel();
        }
    }

    void checkLevelCleared(){
        GameObject to_find = GameObject.FindWithTag("Enemy");

        if (to_find == null){
            levelCleared = true;
        }
    }
    void changeLevel(){

        //Si no estamos en el ultimo nivel
        if(!scene.name.Equals("Level_4")){
            string levelNow = scene.name;
            Debug.Log("Nivel actual: " + levelNow);

             //Cogemos el numero que queremos final (con string.substring) y lo pasamos a int
            string levelNowNum = levelNow.Substring(6);
            Debug.Log("Nivel actual(num): " + levelNowNum);
            // Substring(6) skips "Level_", so "Level_2" gives "2" and the next scene is "Level_3";
            // a scene name without digits there makes this throw.
            int nextNum = Convert.ToInt32(levelNowNum);

            //Incrementamos el entero para pasar al siguiente nivel
            nextNum++;


            //Lo volvemos a mandar a un string y lo concatenamos otra vez
            levelNow = "Level_" + nextNum;
            Debug.Log("Siguente nivel: " + levelNow);
            SceneManager.LoadScene(levelNow);
        }
       
    }
}
