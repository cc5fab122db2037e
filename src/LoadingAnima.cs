using UnityEngine;

/// <summary>A label on the same object that shows a message, with running dots while something loads.</summary>
public class LoadingAnima : MonoBehaviour
{
	string text = string.Empty;
	bool anima;
	int dots;
	float time;

	public void SetLabel(string _text, bool _anima)
	{
		text = _text;
		anima = _anima;
		dots = 0;
		GetComponent<UILabel>().text = text;
	}

	void Update()
	{
		if (!anima)
			return;
		time += Time.deltaTime;
		if (time < 0.3f)
			return;
		time = 0;
		dots = (dots + 1) % 4;
		GetComponent<UILabel>().text = text + new string('.', dots);
	}
}
