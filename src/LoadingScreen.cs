/*
 * Starts loading the "Main" scene asynchronously as soon as the object starts. Value only stores
 * an int and is not read here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

[Singleton]
public class LoadingScreen : DalmeRex.KLBehavior
{
    private AsyncOperation operation;
    public GameObject[] pool;

    int value;

    public  int  Value
    {
        get
        {
            return value;
        }

        set
        {
            this.value = value;
        }
    }

    void Awake()
    {
        // Calls the base Awake explicitly, since this Awake hides it and the base setup would
        // otherwise not run.
        base.Awake();
    }

    void Start()
    {
        StartCoroutine(AsyncLoading());
    }

    IEnumerator AsyncLoading()
    {
        operation = SceneManager.LoadSceneAsync("Main");

        yield return operation;
    }
}
