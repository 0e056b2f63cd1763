using UnityEngine;

class ToDo {
}
