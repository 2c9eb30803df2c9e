#!/bin/sh
# NVRClient's run preparation: run it from the run folder (see README, "NVRClient").
# - blank placeholder skins for the PTZ page (C:\ProgramData\NVR\NVRClient\Skins\*.png): the pad's
#   backgrounds plain grey (205x205, as the menu pad draws its background once, untiled), the
#   buttons' skins (pressed and released) plain light grey, so that a button stands out from the
#   pad before and after a press;
# - when the NVR has no user list yet, one with the recorder's root/admin account, the account
#   the client logs in with to the local server on its first start.
# The file names are the Windows paths as NVRClient reads them (plain names under Mono).
png='iVBORw0KGgoAAAANSUhEUgAAAM0AAADNCAIAAACU3mM+AAABfklEQVR42u3SMQ0AAAzDsPK/CrkAdu+zIURJ4V8kwGf4DHyGz/AZ+Ayfgc/wGT4Dn+Ez8Bk+w2fgM3yGz8Bn+Ax8hs/wGfgMn4HP8Bk+A5/hM/AZPsNn4DN8hs/AZ/gMfIbP8Bn4DJ+Bz/AZPgOf4TN8Bj7DZ+AzfIbPwGf4DHyGz/AZ+Ayfgc/wGT4Dn+EzfAY+w2fgM3yGz8Bn+Ax8hs/wGfgMn4HP8Bk+A5/hM3wGPsNn4DN8hs/AZ/gMfIbP8Bn4DJ/hM/AZPgOf4TN8Bj7DZ+AzfIbPwGf4DHyGz/AZ+Ayf4TPwGT4Dn+EzfAY+w2fgM3yGz8Bn+AyfSYDP8Bn4DJ/hM/AZPgOf4TN8Bj7DZ+AzfIbPwGf4DJ+Bz/AZ+Ayf4TPwGT4Dn+EzfAY+w2fgM3yGz8Bn+Ayfgc/wGfgMn+Ez8Bk+A5/hM3wGPsNn+Ax8hs/AZ/gMn4HP8Bn4DJ/hM/AZPgOf4TN8Bj7DZ/gMfIbPwGf4DJ+Bz/AZHAOtfxVsVqPSmwAAAABJRU5ErkJggg=='
skin='iVBORw0KGgoAAAANSUhEUgAAADgAAAAwCAIAAADLty4kAAAAOklEQVR42u3OAQ0AAAwCIPsnNI45/kEC0iMiKioqKioqKioqKioqKioqKioqKioqKioqKioqKir6Jzqtj5WHmDrptwAAAABJRU5ErkJggg=='
for name in PTZCameraControlBg PTZSettingBg PTZMenuBg2; do
  echo "$png" | base64 -d > "C:\\ProgramData\\NVR\\NVRClient\\Skins\\$name.png"
done
for name in Plus Plus_2 Minus Minus_2 OSD_Up OSD_Down OSD_Left OSD_Right OSD_Up2 OSD_Down2 OSD_Left2 OSD_Right2; do
  echo "$skin" | base64 -d > "C:\\ProgramData\\NVR\\NVRClient\\Skins\\$name.png"
done
for btn in Up Down Left Right LeftUp RightUp LeftDown RightDown Home; do
  echo "$skin" | base64 -d > "C:\\ProgramData\\NVR\\NVRClient\\Skins\\btn$btn.BackgroundImage.png"
  echo "$skin" | base64 -d > "C:\\ProgramData\\NVR\\NVRClient\\Skins\\btn$btn.BackgroundImage_2.png"
done

users='C:\ProgramData\NVR\Web\xml\user.xml'
if [ ! -f "$users" ]; then
  cat > "$users" <<'XML'
<User>
  <UserData><ID>root</ID><PW>admin</PW><CommonCheck>1</CommonCheck><LeftTabCheck>1111</LeftTabCheck><CameraEnable>11111111111111111111111111111111</CameraEnable><SetupCheck>1111111</SetupCheck></UserData>
</User>
XML
fi
