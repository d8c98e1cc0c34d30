using UnityEngine;

/// <summary>
/// Runs in edit mode as well. Start sets ativa, so the next Update indexes the waypoints once and
/// then switches itself off.
/// </summary>
[ExecuteInEditMode()]
public class IndexaWaypoint : MonoBehaviour {

    public bool ativa = false;
    public int naoCategorizada = 0;

    void Start() {
        ativa = true;
    }

	// Update is called once per frame
	void Update () {
        if (ativa == true)
        {

            GameObject largada = GameObject.Find("largada");

            string[] waypoints = {"W1u", "W2u", "W3u", "W4u" };

            for (int i = 0; i < waypoints.Length; i++)
            {
                //pega a GameObject do waypoint atual
                GameObject way = largada.transform.FindChild(waypoints[i]).gameObject;

                //percorre todos os waypoints
                bool first = true;
                GameObject atual = way;
                int _curve = 0;
                int _index = 0;
                string node = "largada";

                // Follows the Proximo links from each start child until the chain returns to it.
                // The chain must form a closed loop.
                while (first || atual != way)
                {
                    //obtém o script nextWay do Game Object atual
                    nextWay current = atual.GetComponent<nextWay>();

                    //checa a lista de nodes atual
                    string nomeNode = current.transform.parent.gameObject.name;

                    //caso o nome do node seja diferente do selecionado seta os incrementos para calcular o index
                    if (nomeNode.Equals(node) == false)
                    {
                        // A new parent group raises _curve and restarts the count. For example,
                        // the first node gets 100, the next node in the same group gets 101, and
                        // the first node of the next group gets 200. A group with more than 100
                        // nodes overlaps the next group's range.
                        _curve++;
                        _index = 0;
                    }
                    else
                    {
                        _index++;
                    }

                    //Seta o index do atual
                    current.index = _curve * 100 + _index;

                    //prepara a próxima iteração
                    atual = current.Proximo;
                    first = false;

                    // Counts every node visited and is never reset.
                    naoCategorizada++;
                    node = nomeNode;
                }
            }
            ativa = false;
        }
	}
}
