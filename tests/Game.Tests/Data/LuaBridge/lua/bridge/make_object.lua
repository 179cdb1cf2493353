-- Test module: creates a GameObject through the GameObject class table, renames and moves it,
-- finds it again by name and reports what it reads back.
local go = GameObject.GameObject("bridge_object")
go.name = "bridge_object_renamed"
go.transform.position = Vector3.New(1.5, 2, -3)

BridgeObject = GameObject.Find("bridge_object_renamed")
local p = BridgeObject.transform.position
return table.concat({ BridgeObject.name, p.x, p.y, p.z }, "|")
