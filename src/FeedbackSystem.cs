using UnityEngine;
using System;
using System.Collections;
using System.Net.Sockets;

public class FeedbackSystem : MonoBehaviour {
	// STEP 1: full php path
	private WWWForm form;
	private WWW www;
	private string wwwAnswer;
	private string urlbase = "http://www.games-studio.example/testing/school/feedback.php";

	public void Start() {
		username = "User";
	}

	// Username and Message
	string username = string.Empty;
	string messageInput = string.Empty;

	public void OnGUI() {
		GUI.Box (new Rect(10f,10f,640f,150f), string.Empty);

		// input for username
		GUI.Label(new Rect(20f,20f,100f,20f), "Name:");
		// The name is capped at 50 characters and the message at 400 below.
		username = GUI.TextField(new Rect(110f, 20f, 100f, 20f), username, 50);

		// message
		GUI.Label(new Rect(20f,50f,100f,30f), "Message:");
		messageInput = GUI.TextArea( new Rect(110f,50f,400f,100f), messageInput, 400);

		// send button
		if (GUI.Button(new Rect (560f, 120f, 80f, 30f), "Send")) {
			// call database update function
			saveDataToDB ();
		}

	}

	void saveDataToDB () {
		// check if connection is possible
		if (hasConnection()) {
			// create a new WWWForm to send all the data as POST
			form = new WWWForm ();
			form.AddField("name", username);
			// Backslashes are removed before quotes are escaped, so a"b is sent as a\"b; the
			// reverse order would strip the added backslashes again.
			form.AddField("msg", messageInput.Replace("\\", string.Empty).Replace("\"", "\\\""));

			// create the WWW object and catch the CGI script response
			www = new WWW (urlbase, form);

			// handle the CGI response
			StartCoroutine (sendData(www));
		} else {
			Debug.Log("No connection available.");
		}

	}
			
	IEnumerator sendData(WWW www) {
		// Resumes once the request finishes; each Send waits on and disposes of its own request.
		yield return www;

		//check for errors
		if (www.error == null) {
			wwwAnswer = www.text;
			Debug.Log("Server returns: " + wwwAnswer);

		} else {
			Debug.Log("Network Error: " + www.error + ". No data was sent.");
		}
		www.Dispose();
	}
			
	private bool hasConnection() {
		Debug.Log ("start bool");
		bool bReturn = false;
		Socket socket = new Socket (AddressFamily.InterNetwork,SocketType.Stream, ProtocolType.Tcp);

		try {
			IAsyncResult result = socket.BeginConnect("www.games-studio.example", 80, null, null);
			// WaitOne blocks this frame for up to 3000 ms and returns false on timeout; the throw
			// lands in the catch below, so any failure yields false.
			bReturn = result.AsyncWaitHandle.WaitOne(3000, true);

			if (!bReturn) {
					throw new ApplicationException("Failed to connect server.");
			}
			socket.EndConnect(result);
		}
		catch {
			bReturn = false;
		}
			
			finally {
		    	// Runs on every path, so the probe socket is always closed; the feedback itself is
		    	// sent later through WWW, not this socket.
		    	socket.Close();
		}

		return bReturn;      
	}
}
