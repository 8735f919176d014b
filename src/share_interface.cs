/*
 * Share contract: init with a config, free, and open a share with title, content, url and image
 * path.
 */
using UnityEngine;

public delegate void ShareResultDelegate(string msg);

public interface ICibaShare {
	void Init(CibaChlCfg cfg, CibaShareInitParams p);
	void Free();

	void Open(string title, string content, string url, string imagePath);
}
