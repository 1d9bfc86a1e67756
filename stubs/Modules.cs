// The plain stand-in for the engine's modules that the scripts use: scenes, navigation, UI and text.
using UnityEngine;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The scene asked for last, or -1; the scenes themselves are the engine's data.
        public static int loaded = -1;

        public static void LoadScene(int sceneBuildIndex)
        {
            loaded = sceneBuildIndex;
            Engine.doomed.AddRange(Engine.objects);
        }
    }
}

namespace UnityEngine.AI
{
    // Walks straight toward its destination; no path finding.
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        Vector3? destination;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }

        void Update()
        {
            if (destination is Vector3 target)
            {
                var gap = target - transform.position;
                transform.position = gap.magnitude <= speed * Time.deltaTime ? target : transform.position + gap.normalized * speed * Time.deltaTime;
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Slider : Behaviour
    {
        public float value, maxValue = 1;
    }

    public class Image : Behaviour
    {
        public float fillAmount = 1;
        public Color color = Color.white;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : Behaviour
    {
        public string text;
    }
}
