// One thing under several names, for the vault-folder browser and the sync-profile list and dialog
// (see Joins.cs).
global using PhoneNumberMatch = ServerProfile;
global using PasswordTextBox = AutoMaskTextBox;
