{"GameName": "Tiny Fleet Tactics", "GameLink": "details?id=com.example.tinyfleet"}
