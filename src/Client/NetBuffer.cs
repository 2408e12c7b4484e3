/*
 * Declares NetBuffer as an empty class with no fields or methods.
 */
using System.Net.Sockets;

public class NetBuffer {
}
