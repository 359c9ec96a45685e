/*
 * Subscribes to Firebase Cloud Messaging events in Start and logs the registration token and the
 * sender of each incoming message to the Unity console.
 */
using UnityEngine;
using Firebase.Messaging;

public class FirebaseManager : MonoBehaviour {
    public void Start() {
        FirebaseMessaging.TokenReceived += OnTokenReceived;
        FirebaseMessaging.MessageReceived += OnMessageReceived;
    }
    public void OnTokenReceived(object sender, TokenReceivedEventArgs token){
        Debug.Log("Received Registration Token: " + token.Token);
    }
    public void OnMessageReceived(object sender, MessageReceivedEventArgs e){
        Debug.Log("Received a new message from: " + e.Message.From);
    }
}
