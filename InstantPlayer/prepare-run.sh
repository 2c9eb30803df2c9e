#!/bin/sh
# InstantPlayer's run preparation: run it from the run folder (see README, "InstantPlayer").
# - plain grey placeholder skins for the play buttons (C:\ProgramData\NVR\InstantPlayer\Skins\*.png);
# - when the NVR has no cameras yet, a device list of two cameras that its schedule records all
#   day (the NVR stand-in records them into the store while it runs);
# - the NVR's device list copied to where InstantPlayer reads it in local mode
#   (Remote\127.0.0.1_7500\device.xml, the local server's copy).
# The file names are the Windows paths as InstantPlayer writes them (plain names under Mono).
png='iVBORw0KGgoAAAANSUhEUgAAABgAAAAYCAIAAABvFaqvAAAAHUlEQVR42mOYQCXAMGrQqEGjBo0aNGrQqEEDbxAA2brMLgruGx0AAAAASUVORK5CYII='
for name in btnBack btnBackPlay btnFast btnNext btnPlay btnSlow btnStop btnAVI; do
  echo "$png" | base64 -d > "C:\\ProgramData\\\\NVR\\InstantPlayer\\Skins\\$name.Image.png"
done
echo "$png" | base64 -d > 'C:\ProgramData\\NVR\InstantPlayer\Skins\btnAVI.Image_2.png'

devices='C:\ProgramData\NVR\Web\xml\device.xml'
schedule='C:\ProgramData\NVR\Web\xml\schedule.xml'
if ! grep -q '<device>' "$devices" 2>/dev/null; then
  cat > "$devices" <<'XML'
<devices>
  <device><ChNo>1</ChNo><CamName>Front</CamName><CamAddr>127.0.0.1</CamAddr><CamMacAddress>00:00:00:00:00:01</CamMacAddress><CamPort>8101</CamPort><CamDesc /><CamManufacture>CamMaker</CamManufacture><CamModel>IPC-100</CamModel><CamVideoType /><CamProtocol /><UserID /><UserPW /></device>
  <device><ChNo>2</ChNo><CamName>Back</CamName><CamAddr>127.0.0.1</CamAddr><CamMacAddress>00:00:00:00:00:02</CamMacAddress><CamPort>8102</CamPort><CamDesc /><CamManufacture>CamMaker</CamManufacture><CamModel>IPC-100</CamModel><CamVideoType /><CamProtocol /><UserID /><UserPW /></device>
</devices>
XML
  all=111111111111111111111111
  {
    echo '<schedules>'
    for ch in 1 2; do
      echo "  <schedule><ChNo>$ch</ChNo><CamName /><Sun>$all</Sun><Mon>$all</Mon><Tue>$all</Tue><Wed>$all</Wed><Thu>$all</Thu><Fri>$all</Fri><Sat>$all</Sat><Hol>$all</Hol><PreEn>1</PreEn><PreValue>10</PreValue><PostEn>1</PostEn><PostValue>10</PostValue></schedule>"
    done
    echo '</schedules>'
  } > "$schedule"
fi
cp "$devices" 'C:\ProgramData\\NVR\Remote\127.0.0.1_7500\device.xml'
